/// <summary>
/// Integer grid coordinate; Game passes x and y to board calls separately.
/// </summary>
public struct Point {
	public int x;
	public int y;

	public Point(int _x, int _y) {
		x = _x;
		y = _y;
	}

	public override string ToString() {
		return string.Format("[ {0},{1} ]", x, y);
	}
}
