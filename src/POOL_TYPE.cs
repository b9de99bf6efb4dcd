/*
 * Holds string constants that name pool categories so callers share one spelling of each key;
 * every value equals its field name.
 */
using UnityEngine;

public class POOL_TYPE
{
	public const string View = "View";
	public const string Prefab = "Prefab";
	public const string Effect = "Effect";
	public const string Charactor = "Charactor";
	public const string Scene = "Scene";
	public const string BattleScene = "BattleScene";
	public const string Texture = "Texture";
	public const string SLGCharactor = "SLGCharactor";
	public const string Atlas = "Atlas";
	public const string Music = "Music";
}
