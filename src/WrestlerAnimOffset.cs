/*
 * Component holding per-wrestler position and rotation offset lists, face bone positions and a
 * facial target; Awake runs Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class WrestlerAnimOffset : MonoBehaviour
{
    public List<Vector3> mDifList = new List<Vector3>();
    public List<Quaternion> mRotDifList = new List<Quaternion>();

    /// <summary>
    /// Because it is static, one facial target is shared by every instance.
    /// </summary>
    public static GameObject FacialTargetObj = null;
    public GameObject TargetWrestlerPrefab;

    public bool Align = true;

    public Vector3 FaceBone0Pos;
    public Vector3 FaceBone1Pos;

    private bool mInitDone = false;

    void Init()
    {
    }

    void Awake()
    {
        Init();
    }
}
