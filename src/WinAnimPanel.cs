/*
 * Animates a row of images by cycling each through sprite indices 0, 1 and 2 every 0.1 seconds,
 * each starting randomly at 0 or 1; mansSprite therefore needs at least three sprites.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WinAnimPanel:MonoBehaviour
{
    public RectTransform proivt;        //包含更改区域大小的根节点
    public Sprite[] mansSprite;         //资源引用
    public Image[] mans;                //引用UI对象
    private int[] initalIndex;          //初始值
    private float timer;                //计时器

    private void Start()
    {
        initalIndex = new int[mans.Length];
        for (int i = 0; i < mans.Length; i++)
        {
            initalIndex[i] = UnityEngine.Random.Range(0, 2);
            mans[i].sprite = mansSprite[initalIndex[i]];
        }
    }
    private void Update()
    {
        // The timer resets to 0 rather than subtracting 0.1, so a long frame still advances only
        // one step.
        timer += Time.deltaTime;
        if (timer >= 0.1f)
        {
            for (int i = 0; i < mans.Length; i++)
            {
                if (initalIndex[i] == 2)
                {
                    initalIndex[i] = 0;
                }
                else initalIndex[i]++;
                mans[i].sprite = mansSprite[initalIndex[i]];
            }
            timer = 0;
        }
    }
}
