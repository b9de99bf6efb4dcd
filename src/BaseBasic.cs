/// <summary>
/// A value record for a base whose equality operators compare only some of its fields.
/// </summary>
public struct BaseBasic
{
	public int m_id;

	public int m_coord_id;

	public Coord m_coord;

	public string m_name;

	public int m_unlock_block;

	public static bool operator !=(BaseBasic a, BaseBasic b)
	{
		return !(a == b);
	}

	public static bool operator ==(BaseBasic a, BaseBasic b)
	{
		// m_coord and m_unlock_block are ignored, so they never affect equality.
		return a.m_id == b.m_id && a.m_coord_id == b.m_coord_id && a.m_name == b.m_name;
	}
}
