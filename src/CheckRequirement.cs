/*
 * Carries a requirement check's result code, its requirement list, time and gem cost.
 */
using System.Collections.Generic;

public struct CheckRequirement
{
	public int m_check_result;

	public ulong m_lack_classify;

	public List<Requirement> m_require_list;

	public int m_time;

	public int m_max_gem_cost;

	public CheckRequirement(int result = 0)
	{
		this.m_lack_classify = 0UL;
		this.m_check_result = result;
		// The list is allocated here, but default(CheckRequirement) leaves it null.
		this.m_require_list = new List<Requirement>();
		this.m_time = 0;
		this.m_max_gem_cost = 0;
	}
}
