/// <summary>
/// Rectangle in grid units
/// </summary>
public struct GridRect {
	public int width;
	public int height;

	public GridRect(int _w, int _h) {
		width = _w;
		height = _h;
	}

	public override string ToString() {
		return string.Format("[Rect {0},{1} ]", width, height);
	}
}
