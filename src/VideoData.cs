/*
 * One entry of the downloaded video list, built from a JSON object by parseVideoData.
 */
using UnityEngine;
using System.Json;

public struct VideoData
{
    public string id;
    public string title;

    public string videoURLMP4;
    public string videoURLMov;
    public string thumbnailURL;

    /// <summary>
    /// Reads five fixed keys through JsonValue.ToString, so string values keep their JSON quotes;
    /// BeanTVMenu strips them from videoURLMP4 before playback.
    /// </summary>
    public static VideoData parseVideoData(JsonValue jsonValue)
    {
        return new VideoData()
        {
            id = jsonValue["videoId"].ToString(),
            title = jsonValue["videoTitle"].ToString(),
            videoURLMP4 = jsonValue["videoURLMP4"].ToString(),
            videoURLMov = jsonValue["videoURLMov"].ToString(),
            thumbnailURL = jsonValue["thumbnailURL"].ToString()  
        };
    }
}
