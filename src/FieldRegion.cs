/// <summary>
/// Holds a rectangle on the ground plane, bounded in X and Z, with a MaxBarrageNumber count and a
/// "High" or "Low" tag.
/// </summary>
public class FieldRegion
{
    public float minX;
    public float maxX;
    public float minZ;
    public float maxZ;
    public int MaxBarrageNumber;
    public string HighOrLowProbability;

    public FieldRegion()
    {
    }

    public FieldRegion(float _minX, float _maxX, float _minZ, float _maxZ, int _MaxBarrageNumber, string _HighOrLowProbability = "")
    {
        minX = _minX;
        maxX = _maxX;
        minZ = _minZ;
        maxZ = _maxZ;
        MaxBarrageNumber = _MaxBarrageNumber;
        HighOrLowProbability = _HighOrLowProbability;
    }

}
