/*
 * Shows one video entry, a title and a thumbnail, and passes clicks on as its VideoData. init
 * strips double quotes from the id and title. It then loads the thumbnail from a cached PNG named
 * by id under persistentDataPath/Images when that file exists, and otherwise downloads it and
 * caches the bytes. Clicks are only forwarded once the item is active, which the image load sets
 * whether or not it succeeded, as does setActive.
 */
using UnityEngine;
using System.Collections;

public class VideoItem : MonoBehaviour
{
	/// <summary>
	/// Size in pixels of the sprite rectangle, taken from the texture's bottom-left corner.
	/// </summary>
	private const int imageSizeX = 767;
	private const int imageSizeY = 555;
	
	public event System.Action<VideoData> onItemClick;
	
	public UnityEngine.UI.Text title;
	public UnityEngine.UI.Image image;
	public GameObject loadingIcon;
	
	private GUIButton button;
	private VideoData videoData;
	
	private bool _isActive = false;
	
	//=========================
	// PUBLIC METHODS
	//=========================
	public void init(VideoData videoData)
	{
		button = GetComponent<GUIButton>();
		button.onClick += onClick;
		
		// Fixing url videoData
		videoData.id = videoData.id.Replace("\"" , string.Empty);
		
		this.videoData = videoData;
		
		string fixedTitle = videoData.title.Replace("\"" , string.Empty);
		
		title.text = fixedTitle;
		loadImage(videoData);
	}
	
	public void setActive(bool isActive)
	{
		_isActive = isActive;
	}
	
	//=========================
	// PROPERTIES
	//=========================
	public bool isActive
	{
		get
		{
			return _isActive;
		}
	}
	
	//=========================
	// PRIVATE METHODS
	//=========================
	private IEnumerator loadImageCoroutine(string imageURL, bool haveToCacheImage)
	{
		// The spinner stays on until the request completes.
		loadingIcon.SetActive(true);
		WWW www = new WWW(imageURL);
		yield return www;
		
		if(www != null)
		{
			loadingIcon.SetActive(false);
			// This is set even when the request reports an error, so the item becomes clickable
			// without a picture.
			_isActive = true;
			if(string.IsNullOrEmpty(www.error))
			{
				image.sprite = Sprite.Create(www.texture, new Rect(0, 0, imageSizeX, imageSizeY), Vector2.one * 0.5f);
				// Only downloads are cached; a load from the local file passes false.
				if(haveToCacheImage) cacheImage(videoData.id, www);
			}
		}
		www.Dispose();
	}
	
	private void onClick()
	{
		if(_isActive && onItemClick != null)
		{
			onItemClick(this.videoData);
		}
	}
	
	private void loadImage(VideoData videoData)
	{
		// init has already removed quotes from the id, so this path matches the one cacheImage
		// writes.
		string imagePath = Application.persistentDataPath + "/Images/" + videoData.id + ".png";
		// First we check if exists in the path
		if (System.IO.File.Exists(imagePath))
		{
			// Load Local Image from persistent memory (cached image)
			StartCoroutine(loadImageCoroutine("file:///" + imagePath, false));
		}
		else
		{
			// Load Online image
			string fixedUrl = videoData.thumbnailURL.Replace("\"" , string.Empty);
			StartCoroutine(loadImageCoroutine(fixedUrl, true));
		}
	}
	
	private void cacheImage(string id, WWW wwwImage)
	{
		string imagePath = Application.persistentDataPath + "/Images/" + id + ".png";
		
		// An existing file is never overwritten, and the folder is created on first use.
		if (!System.IO.File.Exists(imagePath))
		{
			if(!System.IO.Directory.Exists(Application.persistentDataPath + "/Images"))
			{
				System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Images");
			}
			System.IO.File.WriteAllBytes(imagePath, wwwImage.bytes);
		}
	}
}
