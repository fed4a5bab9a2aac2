/*
 * UIScreen whose Setup does nothing and whose prefab name is empty.
 */
using MisaFen;
using UnityEngine;

public class FactionStoreController : UIScreen
{
	[Header("Faction Store")]
	public const string prefabName = "";

	public override void Setup()
	{
	}

}
