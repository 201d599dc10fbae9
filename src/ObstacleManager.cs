/*
 * Spawns obstacles at startPosition on a countdown and scrolls them left each frame at the
 * configured speed. It raises onObstaclePassed as each crosses the player's x, and destroys them
 * once past endPosition. Timing and speed come from GameDataManager.instance.gameData, so the data
 * must be loaded before init. Call init before setActive(true), because update reads
 * playerTransform. reset destroys all live obstacles and reruns init, which also deactivates
 * spawning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObstacleManager: MonoBehaviour
{
	public event Action onObstaclePassed;
	
	public Transform startPosition;
	public Transform endPosition;
	
	public GameObject obstacleSmallPrefab;
	public GameObject obstacleMediumPrefab;
	public GameObject obstacleBigPrefab;
	
	
	/*
	 * Public interface
	 */
	
	public void init(Transform playerTransform)
	{
		this.playerTransform = playerTransform;
		// Worked example: with obstacleStartTime 2 and obstacleTime 1.5, obstacles appear about 2,
		// 3.5 and 5 seconds after activation.
		counter = GameDataManager.instance.gameData.obstacleStartTime;
		isActive = false;
	}
	
	public void setActive(bool isActive)
	{
		this.isActive = isActive;	
	}
	
	public void reset()
	{
		for (int i = 0; i < obstacleList.Count; i++) {
			Destroy (obstacleList[i]);
		}
		obstacleList.Clear();
		passedObstacleList.Clear();
		init(playerTransform);
	}
	
	/*
	 * Private
	 */
	
	private void instantiateObstacle()
	{
		// Each new obstacle goes into both lists: obstacleList drives movement and destruction,
		// and passedObstacleList holds it until it passes the player.
		GameObject obj = GameObject.Instantiate(randomObstacle()) as GameObject;
		obj.transform.position = startPosition.position;
		obstacleList.Add(obj);
		passedObstacleList.Add(obj);
	}

	private float counter;
	private bool isActive;
	private Transform playerTransform;
	private List<GameObject> obstacleList = new List<GameObject>();
	private List<GameObject> passedObstacleList = new List<GameObject>();
	
	private void update()
	{
		counter -= Time.deltaTime;
		if (counter < 0) {
			counter = GameDataManager.instance.gameData.obstacleTime;
			instantiateObstacle();
		}
		
		// removeIndex ends as the highest index past endPosition; removal waits until after both
		// loops so indices stay valid, and at most one obstacle is removed per frame.
		int removeIndex = -1;
		for (int i = 0; i < obstacleList.Count; i++) {
			obstacleList[i].transform.position -= new Vector3(GameDataManager.instance.gameData.obstacleSpeed * Time.deltaTime, 0, 0);		
			if (obstacleList[i].transform.position.x < endPosition.position.x) {
				removeIndex = i;
			}
		}

		
		// At most one pass is reported per frame; removing the obstacle from passedObstacleList
		// means each one scores once.
		for (int i = 0; i < passedObstacleList.Count; i++) {
			if (passedObstacleList[i].transform.position.x < playerTransform.position.x) {
				if (onObstaclePassed != null) {
					onObstaclePassed();
				}
				passedObstacleList.RemoveAt(i);
				break;
			}
		}
		
		if (removeIndex >= 0) {
			Destroy(obstacleList[removeIndex]);
			obstacleList.RemoveAt(removeIndex);
		}
	}
	
	private void Update()
	{
		// Unity calls this every frame; the work runs only while setActive(true) is in effect.
		if (isActive) {
			update();
		}
	}
	
	private GameObject randomObstacle()
	{
		// Range with int bounds excludes 3, giving 0, 1 or 2 with equal chance.
		int index = UnityEngine.Random.Range(0, 3);
		if (index == 0) {
			return obstacleSmallPrefab;
		} else if (index == 1) {
			return obstacleMediumPrefab;
		} else {
			return obstacleBigPrefab;
		}
	}
}
