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

    [SerializeField]
    private GameObject ContentRoot;

    public GameObject Target { get; private set; }

    /// <summary>
    /// The content made from a prefab for the tooltip shown, with the values handed to it.
    /// </summary>
    public GameObject Content { get; private set; }

    public UIScreen.ScreenInfo ContentInfo { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }

    public void Show(GameObject target, Config config, string text, int width = -1)
    {
        ShowAt(target, null, null);
        ToolTipText.text = text;
    }

    /// <summary>
    /// A tooltip whose content is made from prefab, which reads info.
    /// </summary>
    public void Show(GameObject target, Config config, GameObject prefab, UIScreen.ScreenInfo info)
    {
        ShowAt(target, prefab, info);
        ToolTipText.text = string.Empty;
    }

    private void ShowAt(GameObject target, GameObject prefab, UIScreen.ScreenInfo info)
    {
        Target = target;
        ContentRoot.transform.DestroyAllChildren();
        Content = prefab == null ? null : ContentRoot.InstantiateAsChild(prefab);
        ContentInfo = info;
        gameObject.SetActive(true);
    }
}
