/// <summary>
/// Rectangle in view coordinates
/// </summary>
public struct ViewRect {
	public float width;
	public float height;
	
	public ViewRect(float _w, float _h) {
		width = _w;
		height = _h;
	}

	/// <summary>
	/// Adds absolute amounts to width and height; negative amounts shrink the rect.
	/// </summary>
	public void ExpandBy(float _extraW, float _extraH) {
		width += _extraW;
		height += _extraH;
	}

	public void ExpandBy(float _extraSize) {
		ExpandBy(_extraSize, _extraSize);
	}

	/// <summary>
	/// Fractions of the current size: width 200 with 0.1 adds 20, giving 220.
	/// </summary>
	public void ExpandByPercent(float _percentW, float _percentH) {
		ExpandBy(width * _percentW, height * _percentH);
	}
	
	/// <summary>
	/// One fraction applied to each side, so the aspect ratio is kept.
	/// </summary>
	public void ExpandByPercent(float _percent) {
		ExpandBy(width * _percent, height * _percent);
	}

	public override string ToString() {
		return string.Format("[Rect {0},{1}]", width, height);
	}
}
