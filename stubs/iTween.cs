// Stand-in for the iTween library: only its easing names, which the game's ValueInterpolator uses.
public class iTween
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInBack, easeOutBack, easeOutBounce }
}
