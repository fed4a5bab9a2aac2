/*
 * Singleton UI controller exposing inspector references to show and hide tweens, a tile prefab and
 * a vertical layout group.
 */
using UnityEngine;
using MisaFen;

public class PVPTopPlayerRankingController : Singleton<PVPTopPlayerRankingController>
{
    public UITweenController ShowTween;
    public UITweenController HideTween;

    public GameObject TilePrefab;
    
    public UnityEngine.UI.VerticalLayoutGroup TileGrid;

    public void Populate()
    {
    }

}
