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

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }

    public void Show(GameObject target, Config config, string text, int width = -1)
    {
        ShowAt(null);
        ToolTipText.text = text;
    }

    /// <summary>
    /// A tooltip whose content is made from prefab, which reads info.
    /// </summary>
    public void Show(GameObject target, Config config, GameObject prefab, UIScreen.ScreenInfo info)
    {
        ShowAt(prefab);
        ToolTipText.text = string.Empty;
    }

    private void ShowAt(GameObject prefab)
    {
        ContentRoot.transform.DestroyAllChildren();
        if (prefab != null)
        {
            ContentRoot.InstantiateAsChild(prefab);
        }
        gameObject.SetActive(true);
    }
}
