/*
 * Holds string keys and identifiers shared across the game, read as Const.name without any
 * component instance. They are static fields rather than const, so an assignment anywhere would
 * change the value for every reader.
 */
using UnityEngine;

public class Const : MonoBehaviour {
	public static string testAchievement = "8bitwaterslide.test";
	public static string isScared = "isScared";
	public static string testAchievement2 = "8bitwaterslide.test2";
	public static string isDucking = "isDucking";
	public static string collected = "collected";
	public static string reset = "reset";
	public static string Player = "Player";
	public static string music = "music";
	public static string fx = "fx";
	public static string revives = "revives";
	public static string isArmBleeding = "isArmBleeding";
	public static string isActive = "isActive";
	public static string isHyperBoost = "isHyperBoost";
	public static string isHyperBoostIntro = "isHyperBoostIntro";
	public static string destroy = "destroy";
	public static string dollas = "dollas";
	public static string highscore = "highscore";
	public static string ultrahighscore = "ultrahighscore";
	public static string controls = "controls";
}
