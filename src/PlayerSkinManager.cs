/*
 * Sets the player's five body-part sprites from the skin at the given index. bodyParts must hold
 * body, left arm, right arm, left leg and right leg in that order.
 */
using UnityEngine;

public class PlayerSkinManager : MonoBehaviour
{

	[System.Serializable]
	public class PlayerSkin
	{
		public Sprite body;
		public Sprite leftArm;
		public Sprite rightArm;
		public Sprite leftLeg;
		public Sprite rightLeg;
	}

	public PlayerSkin[] playerSkins;
	public SpriteRenderer[] bodyParts;

	public void SetPlayerSkin(int skin)
	{
		bodyParts[0].sprite = playerSkins[skin].body;
		bodyParts[1].sprite = playerSkins[skin].leftArm;
		bodyParts[2].sprite = playerSkins[skin].rightArm;
		bodyParts[3].sprite = playerSkins[skin].leftLeg;
		bodyParts[4].sprite = playerSkins[skin].rightLeg;
	}
}
