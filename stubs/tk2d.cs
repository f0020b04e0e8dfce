// Stand-in for 2D Toolkit: the camera, sprites and progress bar that the HUD sets, as plain scripts.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}

public class tk2dSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
}

public class tk2dRadialSprite : tk2dSprite
{
}

public class tk2dClippedSprite : MonoBehaviour
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}
