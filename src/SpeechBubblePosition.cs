/// <summary>
/// Six speech bubble placements; Centre is value 0 and so the default.
/// </summary>
public enum SpeechBubblePosition 
{
	Centre,
	Left,
	Right,
	BottomLeft,
	BottomCentre,
	BottomRight,
}
