using System;
using MisaFen;
using TMPro;
using UnityEngine;

/// <summary>
/// One tooltip at a time, shown by its target.
/// </summary>
public class UIToolTipController : Singleton<UIToolTipController>
{
    /// <summary>
    /// How a tooltip sits by its target, as each caller sets it in the Inspector.
    /// </summary>
    [Serializable]
    public class Config
    {
    }

    [SerializeField]
    private KFFTextMeshProUGUI ToolTipText;

    public GameObject Target { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }

    public void Show(GameObject target, Config config, string text, int width = -1)
    {
        Target = target;
        ToolTipText.text = text;
        gameObject.SetActive(true);
    }
}
