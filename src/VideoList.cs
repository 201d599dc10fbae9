/*
 * Lays out a horizontal row of VideoItem cards that the user moves through by dragging or with the
 * arrow buttons. Item i sits at x = i * itemSize inside listHandlerTransform, so showing item i
 * means moving the handler to x = -i * itemSize. Update handles pointer input. Releasing a drag
 * longer than 25 units starts an animated move of one item, which updateMove runs at maxSpeed
 * until it snaps to the target. Item clicks are passed on through onClick only when the pointer
 * was not dragging.
 */
using UnityEngine;
using System.Collections.Generic;

public class VideoList : MonoBehaviour
{
	private const int itemSize = 750;
	/// <summary>
	/// Speed in units per second used by updateMove.
	/// </summary>
	private const float maxSpeed = 1500f;
	private const float dragSpeed = 1000f;
	
	public event System.Action<VideoData> onClick;
	
	public VideoItem videoItem;
	public Transform listHandlerTransform;
	public GUIButton leftArrowButton;
	public GUIButton rightArrowButton;
	
	private List<VideoItem> videoItemList;
	
	private float speed;
	private float targetPosition;
	private int numItems;
	private bool _isActive = false;
	private float lastPosX;
	private float dragDistance;
	private bool isInMove = false;
	
	private int currentIndex;
	
	//=========================
	// ENGINE METHODS
	//=========================
	void Start()
	{
		// The template stays hidden until init turns it into the first item.
		videoItem.gameObject.SetActive(false);
	}
	
	//=========================
	// PUBLIC METHODS
	//=========================
	public void init(List<VideoData> videoDataList)
	{
		// Needs at least one entry, because the template is filled from element 0 and reused as
		// the first item; the others are clones placed one itemSize apart under the same parent.
		videoItemList = new List<VideoItem>();
		
		videoItem.gameObject.SetActive(true);
		videoItem.init(videoDataList[0]);
		videoItemList.Add(videoItem);
		videoItem.onItemClick += onItemClick;
		
		for(int index = 1; index < videoDataList.Count; index++)
		{
			VideoItem item = (Instantiate(videoItem.gameObject) as GameObject).GetComponent<VideoItem>();
			item.transform.parent = videoItem.transform.parent;
			item.transform.localScale = videoItem.transform.localScale;
			// For example, item 3 lands at x = 2250.
			item.transform.localPosition = new Vector3(itemSize * index, 0f, 0f);
			item.init(videoDataList[index]);
			videoItemList.Add(item);
			item.onItemClick += onItemClick;
		}
		
		leftArrowButton.onClick += onLeftArrowClick;
		rightArrowButton.onClick += onRightArrowClick;
		
		numItems = videoDataList.Count;
		
		_isActive = true;
	}
	
	/// <summary>
	/// Also flags each item, so items ignore clicks while inactive.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		_isActive = isActive;
		
		for(int index = 0; index < videoItemList.Count; index++)
		{
			videoItemList[index].setActive(isActive);
		}
	}
	
	/// <summary>
	/// Jumps without animation. With 5 items, index 7 clamps to 4 and puts the handler at x =
	/// -3000.
	/// </summary>
	public void setItemIndex(int index)
	{
		showArrows(true);
		
		index = Mathf.Clamp(index, 0, numItems - 1);
		int posX = -index * itemSize;
		
		listHandlerTransform.localPosition = new Vector3(posX, listHandlerTransform.localPosition.y, listHandlerTransform.localPosition.z);
		
		currentIndex = index;
	}
	
	public void moveToItemIndex(int index)
	{
		showArrows(false);
		
		index = Mathf.Clamp(index, 0, numItems - 1);
		isInMove = true;
				
		targetPosition = -index * itemSize;
		// The sign points toward the target: moving from x = -750 to a target of -1500 gives a
		// speed of -1500.
		speed = maxSpeed * Mathf.Sign(targetPosition - listHandlerTransform.localPosition.x) ;
		
		currentIndex = index;
	}
	
	//=========================
	// PROPERTIES
	//=========================
	private bool isInDrag
	{
		get
		{
			return Mathf.Abs(dragDistance) > 25f;
		}
	}
	
	//=========================
	// PRIVATE METHODS
	//=========================
	private void onLeftArrowClick()
	{
		moveToItemIndex(currentIndex - 1);
	}
	
	private void onRightArrowClick()
	{
		moveToItemIndex(currentIndex + 1);
	}
	
	private void onItemClick(VideoData videoData)
	{
		if(!isInDrag && onClick != null)
		{
			onClick(videoData);
		}
	}
	
	void Update()
	{
		// Pointer input is ignored while a move runs, and each branch returns, so only one input
		// state is handled per frame.
		if(_isActive)
		{
			if(isInMove)
			{
				updateMove();
				return;
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				dragDistance = 0f;
				lastPosX = Input.mousePosition.x;
				return;
			}
			
			if(Input.GetMouseButton(0))
			{	
				// The list moves by half the pointer delta, so a 40 pixel move shifts it 20 units.
				float currentDrag = (Input.mousePosition.x - lastPosX) * 0.5f;				
				listHandlerTransform.localPosition += new Vector3(currentDrag, 0f, 0f);
				dragDistance += currentDrag;
				lastPosX = Input.mousePosition.x;
				showArrows(!isInDrag);
				return;
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				if(isInDrag)
				{
					// Moves against the drag sign: a drag to the right (positive) goes to the
					// previous item and a drag to the left to the next; a short press snaps back
					// in place.
					moveToItemIndex(currentIndex - (int) Mathf.Sign(dragDistance));
				}
				else
				{
					setItemIndex(currentIndex);
				}
				
				return;
			}
		}
	}
	
	private void updateMove()
	{
		float currentSpeed = speed * Time.deltaTime;
		
		// Snaps once the remaining gap is no larger than this frame's step, for example 10 units
		// left with a 25 unit step, so the list never overshoots.
		if(Mathf.Abs(targetPosition - listHandlerTransform.localPosition.x) > Mathf.Abs(currentSpeed))
		{
			listHandlerTransform.localPosition += new Vector3(currentSpeed, 0f, 0f);
		}
			
		else
		{
			listHandlerTransform.localPosition = new Vector3(targetPosition, listHandlerTransform.localPosition.y, listHandlerTransform.localPosition.z);
			speed = 0f;
			isInMove = false;
			showArrows(true);
		}	
	}
		
	private void showArrows(bool show)
	{
		// Each arrow also hides at its end of the list: the left one at index 0 and the right one
		// at the last index.
		leftArrowButton.gameObject.SetActive(show && currentIndex > 0);
		rightArrowButton.gameObject.SetActive(show && currentIndex < numItems - 1);

	}
}
