/// <summary>
/// Pairs a block shape with a rotation value so the two travel together; ToString prints both.
/// </summary>
public struct OrientedBlockShape {
    public BlockShape Shape;
    public int Rotation;

    public OrientedBlockShape(BlockShape _shape, int _rotation) {
        Shape = _shape;
        Rotation = _rotation;
    }

    public override string ToString() {
        return string.Format("[OrientedBlockShape Shape={0}, Rotation={1}]", Shape, Rotation);
    }
}
