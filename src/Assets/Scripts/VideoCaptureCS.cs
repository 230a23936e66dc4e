using UnityEngine;

public class VideoCaptureCS : MonoBehaviour
{
	public string kansio = "videokaappaus";
	private int frameRate = 30;
	private string finalKansio = string.Empty;
	private int sizeMultiplier = 1;
	
	//http://docs.unity3d.com/ScriptReference/Application.CaptureScreenshot.html
	//use
	//ffmpeg -f image2 -i shot%04d.png -pix_fmt yuv420p -c:v libx264 movie.mp4
	
	//ffmpeg -i movie.mp4  -vf "scale=trunc(iw/2)*2:trunc(ih/2)*2" -c:v libx264 -pix_fmt yuv420p movie2.mp4
	
	void Start()
	{
		// Game time advances a fixed 1/30 s per captured frame whatever the render speed, so the
		// shots play back at 30 fps.
		Time.captureFramerate = frameRate;
		finalKansio = kansio;
		int i = 1;
		
		// Picks the first free folder name: the base, then base1, base2, and so on.
		while( System.IO.Directory.Exists( finalKansio ) )
		{
			finalKansio = kansio + i;
			i++;
		}
		
		System.IO.Directory.CreateDirectory( finalKansio );
	}
	
	void Update()
	{
		string name = string.Format( "{0}/shot {1:D04}.png", finalKansio, Time.frameCount );
		Application.CaptureScreenshot( name, sizeMultiplier );
	}
}
