/*
 * Holds the tag strings that scripts compare against collider and object tags. Each value must
 * match a tag defined in the Unity project.
 */
using UnityEngine;

public class Tag {
	public static string Untagged = "Untagged";
	public static string Respawn = "Respawn";
	public static string Finish = "Finish";
	public static string EditorOnly = "EditorOnly";
	public static string MainCamera = "MainCamera";
	public static string GameController = "GameController";
	public static string Player = "Player";
	public static string GunCamera = "GunCamera";
	public static string GravitySphere = "GravitySphere";
	public static string Gun = "Gun";
	public static string Movable = "Movable";
	public static string SphereSet = "SphereSet";
	public static string Cutscene = "Cutscene";
}
