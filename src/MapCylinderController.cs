using MisaFen;
using UnityEngine;

/// <summary>
/// The quest map: a drum of quest nodes, seen by its own camera, with a 2-D canvas over it.
/// </summary>
public class MapCylinderController : Singleton<MapCylinderController>
{
    public Camera MapCam;

    public CylinderSpinScript CylinderSpinScript;

    public GameObject Canvas2D;

    /// <summary>
    /// Set while a node's quest is open in the prep screen.
    /// </summary>
    public bool QuestSelected { get; set; }

    public void SetActiveFor2DCanvas(bool active)
    {
        Canvas2D.SetActive(active);
    }
}
