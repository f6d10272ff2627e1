/*
 * Each frame outside the editor, while any finger touches, logs every touch position, scaled to
 * screen size, as one event label to two analytics services.
 */
using UnityEngine;

public class AnalyticsTouchs : SuperAnalytics {

	public long value;

	public string category = "user";
	public string action = "touch";
	public string preLabel = "touchs [";
	public string postLabel = "]";

	void Update(){
		if(!Application.isEditor){
			if(Input.touchCount > 0){
					string label = preLabel;
					for(int i=0;i<Input.touchCount;i++){
						Vector2 p = Input.touches[i].position;
						// Dividing by screen size maps on-screen positions to 0–1, e.g. x 540 on a
						// 1080-wide screen becomes 0.5.
						p.x /= Screen.width;
						p.y /= Screen.height;
						label += p;
					}
					label +=postLabel;

					googleAnalytics.LogEvent(category, action, label, value);
					// Flurry gets a single underscore-joined name and no value.
					Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent(category+"_"+action+"_"+label);
			}
		}
	}
}
