/// <summary>
/// A serializable holder for three integer coordinates, set through the constructor.
/// </summary>
[System.Serializable]
public class FDVector3
{
    public int x;
    public int y;
    public int z;
    public FDVector3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}
