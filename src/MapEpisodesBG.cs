/*
 * Scales a map background to fill the screen width and moves it vertically by a position factor.
 */
using UnityEngine;

public class MapEpisodesBG : MonoBehaviour
{
	public Sprite mainBackground;
	Transform mainTransform;
	
	public float sizey=65;
	
	public Vector3 realPosition;
	public SpriteRenderer[] spritesList;

	private void Awake()
	{
		mainTransform=transform;
	}
	
	public void Resize()
	{
		mainTransform.localScale = new Vector3(1, 1, 1);
		float bgWidth = mainBackground.bounds.size.x;
		float bgHeight = mainBackground.bounds.size.x;
		float cameraHeight = Camera.main.orthographicSize * 2;
		// Visible world width: with orthographicSize 5 on a 1080x1920 screen, 10 / 1920 * 1080 =
		// 5.625, so a sprite 7.2 wide gets scale 0.78125.
		float scale = cameraHeight / Screen.height * Screen.width;
		mainTransform.localScale = new Vector3(scale / bgWidth, scale / bgWidth, 1);
	}

	public void SetPosition(float position)
	{
		realPosition = transform.position;
		// Offsets down from the screen bottom by (sizey * scale - 8) per unit of position; sizey
		// 65, scale 1 and position 2 give 114 below.
		realPosition.y=Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).y - (sizey*mainTransform.localScale.y-8 )* position;
		mainTransform.position = realPosition;
	}
}
