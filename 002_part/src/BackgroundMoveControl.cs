/*
 * Scrolls the background clouds and sun sideways each frame while the game state is START or RUN.
 * When one passes a fixed x bound it jumps to the other side, so the drift never ends. Only cloud1
 * to cloud4 and sun are moved, and each speed is a per-second value set in the Inspector.
 */
using UnityEngine;

public class BackgroundMoveControl : MonoBehaviour
{
	public GameObject foreCloud11;

	public GameObject foreCloud12;

	public GameObject foreCloud21;

	public GameObject foreCloud22;

	public GameObject foreCloud31;

	public GameObject foreCloud32;

	public GameObject cloud1;

	public GameObject cloud2;

	public GameObject cloud3;

	public GameObject cloud4;

	public GameObject sun;

	public float foreCloud1Speed;

	public float foreCloud2Speed;

	public float foreCloud3Speed;

	public float cloud1Speed;

	public float cloud2Speed;

	public float cloud3Speed;

	public float cloud4Speed;

	public float stone1Speed;

	public float stone2Speed;

	public float stone3Speed;

	public float stone1RotateSpeed;

	public float stone2RotateSpeed;

	public float stone3RotateSpeed;

	public float sunSpeed;

	private void Start()
	{
	}

	private void Update()
	{
		// In any other state the objects stay where they are, so the background pauses with the
		// game.
		if (GameStateController.Instance.GetGameState() == GameState.START || GameStateController.Instance.GetGameState() == GameState.RUN)
		{
			// Translate with no Space argument moves along the object's local axes. Multiplying by
			// deltaTime makes the speed per second: cloud1Speed 50 at 0.02 s per frame moves 1
			// unit. cloud1 and cloud4 drift left and the rest drift right.
			this.cloud1.transform.Translate(Vector3.left * Time.deltaTime * this.cloud1Speed);
			this.cloud2.transform.Translate(Vector3.right * Time.deltaTime * this.cloud2Speed);
			this.cloud3.transform.Translate(Vector3.right * Time.deltaTime * this.cloud3Speed);
			this.cloud4.transform.Translate(Vector3.left * Time.deltaTime * this.cloud4Speed);
			this.sun.transform.Translate(Vector3.right * Time.deltaTime * this.sunSpeed);
			// The bounds compare world x, and only x changes, so y and z are kept. cloud1 wraps
			// from below -639.8 to 400. cloud2 and cloud3 wrap from above 400 to -400, cloud4 from
			// below -400 to 400, and the sun from above 550 to -550.
			if (this.cloud1.transform.position.x < -639.8f)
			{
				this.cloud1.transform.position = new Vector3(400f, this.cloud1.transform.position.y, this.cloud1.transform.position.z);
			}
			if (this.cloud2.transform.position.x > 400f)
			{
				this.cloud2.transform.position = new Vector3(-400f, this.cloud2.transform.position.y, this.cloud2.transform.position.z);
			}
			if (this.cloud3.transform.position.x > 400f)
			{
				this.cloud3.transform.position = new Vector3(-400f, this.cloud3.transform.position.y, this.cloud3.transform.position.z);
			}
			if (this.cloud4.transform.position.x < -400f)
			{
				this.cloud4.transform.position = new Vector3(400f, this.cloud4.transform.position.y, this.cloud4.transform.position.z);
			}
			if (this.sun.transform.position.x > 550f)
			{
				this.sun.transform.position = new Vector3(-550f, this.sun.transform.position.y, this.sun.transform.position.z);
			}
		}
	}
}
