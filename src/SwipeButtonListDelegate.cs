/// <summary>
/// Single callback reporting the tk2dUIItem that a list snapped to.
/// </summary>
public interface SwipeButtonListDelegate
{
	void listDidSnapToItem(tk2dUIItem item);
}
