/*
 * Holds a photo list's models, entry index and paging counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListModel
{
    public List<PhotoFeedModel> feedModels = null;
    public int enterIndex = 0;
    public int loadedPage = 0;
    public int totalPages = 0;
}
