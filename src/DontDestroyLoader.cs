/*
 * Instantiates the assigned prefabs once per run and keeps them across scene loads; a static flag
 * makes every later Awake, from any instance, return early.
 */
using UnityEngine;

/// <summary>
/// 不销毁加载
/// </summary>
public class DontDestroyLoader : MonoBehaviour
{
    private static bool isLoaded = false;
    public GameObject[] prefabs;

    private void Awake()
    {
        if (isLoaded)
        {
            return;
        }

        // The flag is set before the null check, so a first instance with no prefabs still stops
        // later ones from spawning anything.
        isLoaded = true;

        if (prefabs == null)
        {
            return;
        }

        foreach (var prefab in prefabs)
        {
            GameObject go = GameObject.Instantiate(prefab);
            GameObject.DontDestroyOnLoad(go);
        }
    }
}
