using UnityEngine;
using System.Collections.Generic;

public class StatsManager
{
	/// <summary>
	/// Tells how a stat value is to be formatted when it is shown.
	/// </summary>
	public enum TYPE
	{
		SPACING,
		TIME,
		FLOAT,
		INT
	};
	
	public enum STATS_ID
	{
		TOTALTIME,
		TOPSPEED,
		
		/// <summary>
		/// Explicit 3 skips value 2, so every id below follows on from 3; inserting an entry above
		/// here renumbers the rest.
		/// </summary>
		PICKUPS = 3,
		
		JUMPS,
		
		SESSIONS,
		
		PICKUPSATCRASH,
		
		SESSIONPICKUPS,
		
		VECTORTOP,
		
		SLIPSTREAMTOP,
		
		PHANTOMTOP,
		
		SESSIONJUMPS,
		
		SESSIONTRIANGLESINJUMP,
		
		SESSIONTIME,
		
		TOTALSCORE,
		
		/// <summary>
		/// Ids used by CreateSpacing.
		/// </summary>
		SPACING1,
		SPACING2
	}
	
	/// <summary>
	/// Tells how a new value is merged into the stored total: summed, kept as maximum or minimum,
	/// or not kept.
	/// </summary>
	public enum SAVE_TYPE
	{
		NONE,
		ACCUMULATE,
		MAX,
		MIN
	}
	
	public enum LIST_TYPE
	{
		TOTAL,
		LATEST
	}
	
	/// <summary>
	/// Serializable so Unity can show and store each entry in the inspector.
	/// </summary>
	[System.Serializable]
	public class Stats
	{
		public STATS_ID id;
		public TYPE type;
		public SAVE_TYPE savetype;
		public float total;
		public float latest;
		public bool showInGameover;
		
		public bool isRecord;
		
		public void Reset()
		{
		}
	}
	
	private Dictionary<STATS_ID, Stats> _stats;
	
	private static StatsManager _instance;
	
	/// <summary>
	/// All setup is done in Construct, so every new instance starts from the same table.
	/// </summary>
	public StatsManager()
	{
		Construct();
	}
	
	private void Construct()
	{
	}
	
	private void CreateStats(STATS_ID id, TYPE type, SAVE_TYPE savetype, bool showInGameover)
	{
	}
	
	private void CreateSpacing()
	{
	}
	
	public void Reset()
	{
	}
	
	public void ResetLatest()
	{
	}
	
	public void SetStats(STATS_ID id, float value)
	{
	}
	
}
