/// <summary>
/// An integer x/y position; the second constructor copies another Coord's fields.
/// </summary>
public struct Coord
{
	public int m_x;

	public int m_y;

	public Coord(int x = 0, int y = 0)
	{
		this.m_x = x;
		this.m_y = y;
	}

	public Coord(Coord cur_coord)
	{
		this.m_x = cur_coord.m_x;
		this.m_y = cur_coord.m_y;
	}
}
