/*
 * Moves an object once, at Start, away from its starting local position toward the chosen screen
 * edges. It uses half of the extra screen space plus a fixed offset on each axis. The enum values
 * act as signs: -1 for Left and Top, +1 for Right and Bottom.
 */
using UnityEngine;

public class SnapToScreenEdges : MonoBehaviour
{
    public enum VerticalSnap
    {
        None = 0,
        Top = -1,
        Bottom = 1
    }

    public enum HorizontalSnap
    {
        None = 0,
        Left = -1,
        Right = 1
    }

    public VerticalSnap m_verticalSnap;
    public HorizontalSnap m_horizontalSnap;

    public int m_verticalOffset;
    public int m_horizontalOffset;

    private Vector3 m_initialPos;

    void Start()
    {
        // The start position is stored so the snap is applied relative to where the object was
        // placed.
        m_initialPos = transform.localPosition;
        DoSnap();
    }

    void DoSnap()
    {
        var extraScreenSpace = ResolutionHelper.ExtraScreenSpace;

        Vector2 offset = new Vector2();

        if (m_horizontalSnap != HorizontalSnap.None)
        {
            // For example, with Right, 200 extra width and an offset of 8, x becomes +1 × 100 + 1
            // × 8 = 108.
            offset.x += GetDirection(m_horizontalSnap)*extraScreenSpace.width * 0.5f;
            offset.x += GetDirection(m_horizontalSnap)*m_horizontalOffset;
        }
        if (m_verticalSnap != VerticalSnap.None)
        {
            // y is subtracted because Top is -1 and up is positive. For example, with Top, 100
            // extra height and an offset of 10, y becomes +50 − 10 = 40, so the vertical offset
            // pulls back toward the centre.
            offset.y -= GetDirection(m_verticalSnap)*extraScreenSpace.height * 0.5f;
            offset.y += GetDirection(m_verticalSnap)*m_verticalOffset;
        }

        transform.localPosition = m_initialPos + new Vector3(offset.x, offset.y, 0);
    }


    int GetDirection(HorizontalSnap _snap)
    {
        return (int)_snap;
    }

    int GetDirection(VerticalSnap _snap)
    {
        return (int)_snap;
    }
}
