/*
 * Moves the player's transform each frame. Controller holds an active flag, a velocity and the
 * transform. While active, UserController applies gravity and tap bounces, then adds velocity
 * times the frame time. fall turns input off and sets a fixed fall velocity from GameDataManager's
 * data; reset stops all motion.
 */
using UnityEngine;

public abstract class Controller
{
	protected bool isActive;
	protected float speedX;
	protected float speedY;
	protected Transform transform;
	
	public Controller(Transform transform)
	{
		this.isActive = false;
		this.transform = transform;
	}
	
	public void setActive(bool isActive)
	{
		this.isActive = isActive;
	}
	
	public virtual void reset()
	{}
	
	public virtual void update(float time)
	{	}
	
	public virtual void fall()
	{}
}

public class UserController : Controller
{
	
	public UserController(Transform transform) : base(transform)
	{		
	}
	
	public override void reset()
	{
		isActive = false;
		speedX = 0;
		speedY = 0;
	}
	
	public override void update (float time)
	{
		if(isActive)
		{
			updateMouse(time);
		}
		
		// Runs whether active or not, so after fall the body keeps moving at the fall velocity
		// until reset.
		transform.position += new Vector3(speedX, speedY, 0) * time;
	}
	
	public override void fall()
	{
		isActive = false;
		
		speedX = GameDataManager.instance.gameData.fallSpeedX;
		speedY = GameDataManager.instance.gameData.fallSpeedY;
	}
	
	private void updateMouse(float time)
	{
		// At gravity 1500 and 1/60 s per frame this removes 25 from the vertical speed each frame.
		speedY -= GameDataManager.instance.gameData.gravity * time;

		if(!UIManager.isMouseOnGUI() && Input.GetMouseButtonDown(0))
		{
			AudioManager.instance.play(AudioIds.engineRev);

			// A tap replaces the vertical speed rather than adding to it, so a speed of -900
			// becomes 500 at once.
			speedY = GameDataManager.instance.gameData.bouncePower;
		}
	}
}
