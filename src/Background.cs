/*
 * Lays out and pauses or resumes the scrolling background. init places the two flowers at the
 * camera's left and right edges, hides the top foliage and freezes the hill, cloud and bush clips.
 * setActive(true) later shows the foliage and restores normal clip speed. setActive(false) only
 * sets the speeds to zero and leaves the foliage visible, so init is what hides it.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
	public GameObject topFoliage;
	public Transform flowerLeft;
	public Transform flowerRight;
	public Animation hillAnimation;	
	public Animation cloudAnimation;
	public Animation bushAnimation;
	
	public void init()
	{
		// For an orthographic camera this is half the visible width; size 5 at aspect 1.6 gives 8,
		// so the flowers sit at x = -8 and x = 8.
		float camWidth = Camera.main.orthographicSize * Camera.main.aspect;
		
		flowerLeft.position = new Vector3(-camWidth, flowerLeft.position.y, flowerLeft.position.z);
		flowerRight.position = new Vector3(camWidth, flowerRight.position.y, flowerRight.position.z);
		
		topFoliage.SetActive(false);
		
		setActive(false);
	}
	
	public void setActive(bool isActive)
	{
		if(isActive)
		{
			topFoliage.SetActive(true);
			hillAnimation["Hill_Anim"].speed = 1;
			cloudAnimation["Cloud_Anim"].speed = 1;
			bushAnimation["Bush_Anim"].speed = 1;
		}
		else
		{		
			hillAnimation["Hill_Anim"].speed = 0;
			cloudAnimation["Cloud_Anim"].speed = 0;
			bushAnimation["Bush_Anim"].speed = 0;
		}
	}
}
