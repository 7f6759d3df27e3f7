// Stands in for NGUI's AnimationOrTween namespace, which three scripts name and none uses.
namespace AnimationOrTween
{
	public enum Direction { }
}
