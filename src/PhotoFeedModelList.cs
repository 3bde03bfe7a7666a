/*
 * Holds one parsed feed response: its models and the total page count it reported.
 */
using System.Collections.Generic;
using UnityEngine;

public struct PhotoFeedModelList
{
    public List<PhotoFeedModel> PhotoFeedModels { get; set; }
    public int PagesCount { get; set; }
}
