using UnityEngine;

public class AlmostThereOverlay : UIMenu
{
    public Transform copyright;

    public void init()
    {
        copyright.position = new Vector3(copyright.position.x, ScreenDimension.screenBottom, copyright.position.z);
    }

}
