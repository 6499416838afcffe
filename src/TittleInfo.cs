/*
 * Immutable description of one banner title: text, rotation angle in degrees and display time.
 */
using UnityEngine;

public class TittleInfo {

	public string Text { get; private set; }
	public float Angle { get; private set; }
	public float TimeToShow { get; private set; }

	public TittleInfo(string text, float angle, float time) {

		this.Text = text;
		this.Angle = angle;
		this.TimeToShow = time;
	}
}
