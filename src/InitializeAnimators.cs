/*
 * Creates CustomAnimation entries for three booster animations and the simple ball's blow
 * animation.
 */
using System.IO;
using UnityEngine;

public class InitializeAnimators
{
	public static void Initialize()
	{
		CustomAnimation.Create(0.0f, 0.0f, (GameConfig.BOOSTER_LOLIPOP_ANIMATION));
		CustomAnimation.Create(0.0f, 0.0f, GameConfig.BOOSTER_SWAP_ANIMATION);
		CustomAnimation.Create(0.0f, 0.0f, GameConfig.BOOSTER_TEETH_ANIM);
		CustomAnimation.Create(0.0f, 0.0f, GameConfig.BALL_SIMPlE_GRAPHIC.GetComponent<Ball>().blowAnimation);
	}
	
}
