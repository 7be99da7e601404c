/*
 * Keeps game statistics in memory through one lazily created instance. The constructor makes the
 * enum-keyed Stats once, each with a display TYPE and a SAVE_TYPE that sets how SetStats merges a
 * value into the total: summed, kept as a maximum or minimum, or not merged. GetStatFancy formats
 * a total by its TYPE. Separately, string-named stats are created on first read and fed by
 * SetStat, ProcessStat and IncrStatValue, and SetStat mirrors any higher "score" into the
 * high-score entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsManager
{
	/// <summary>
	/// A SPACING entry holds no value to show, so GetStatFancy returns null for it.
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
		/// PICKUPS is pinned at 3, so no member has the value 2; each later member counts up from
		/// it, JUMPS being 4.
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
		
		SPACING1,
		SPACING2,
		
		TOTAL_FLIGHTS,
		TOTAL_CRASHES,
		TOTAL_RESTARTS,
		TOTAL_TIMER,
		TOTAL_DISTANCE,
		CURRENCY_COUNT,
		AMOUNT_SPEND,
		AMOUNT_MISSED,
		CURRENCY_RECORD,
		AVERAGE_MERITS,
		AVERAGE_SPEED,
		SPEED_RECORD,
		AVERAGE_TIMER,
		AVERAGE_DISTANCE,
		AVERAGE_CASH_MERITS,
		AVERAGE_TRICK_MERITS,
		AVERAGE_JUMPS,
		AVERAGE_JUMP_DISTANCE,
		TIME_RECORD,
		DISTANCE_RECORD,
		TRICK_MERITS_RECORD,
		CASH_MERITS_RECORD,
		COMBO_1_RECORD,
		COMBO_2_RECORD,
		COMBO_3_RECORD,
		JUMP_DISTANCES,
		TOXIC_WASTE_DIST,
		FIRE_DIST,
		BOOST_JUMPS,
		MUTE_SOUND,
		MUTE_MUSIC,
		VIBRATION,
		SFX_VOLUME,
		MUSIC_VOLUME,
		TUTORIAL_COMPLETE
	}
	
	public enum SAVE_TYPE
	{
		/// <summary>
		/// With NONE, SetStats updates only latest; the total changes only through StatIs or Reset.
		/// </summary>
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
	
	[System.Serializable]
	public class Stats
	{
		public STATS_ID id;
		public TYPE type;
		public SAVE_TYPE savetype;
		public float total;
		public float latest;
		public bool showInGameover;
		
		/// <summary>
		/// Set by SetStats on MAX and MIN stats when the last value beat the stored total.
		/// </summary>
		public bool isRecord;
		
		public void Reset()
		{
			total = 0;
			latest = 0;
			isRecord = false;
		}
	}
	
	private Dictionary<STATS_ID, Stats> _stats;
	
	private static StatsManager _instance;
	
	public static StatsManager Instance
	{
		// Created on first access and kept after that.
		get { return _instance ?? (_instance = new StatsManager()); }
	}
	
	public StatsManager()
	{
		Construct();
	}
	
	private void Construct()
	{
		_stats = new Dictionary<STATS_ID, Stats>();
		
		// Some members, such as TOTALTIME, PICKUPS and SESSIONS, get no entry, so SetStats ignores
		// them and GetStat reads 0 for them.
		CreateStats(STATS_ID.TOTAL_FLIGHTS, TYPE.INT, SAVE_TYPE.ACCUMULATE, false);
		CreateStats(STATS_ID.TOTAL_CRASHES, TYPE.INT, SAVE_TYPE.ACCUMULATE, false);
		CreateStats(STATS_ID.TOTAL_RESTARTS, TYPE.INT, SAVE_TYPE.ACCUMULATE, false);
		CreateStats(STATS_ID.TOTAL_TIMER, TYPE.TIME, SAVE_TYPE.ACCUMULATE, false);
		CreateStats(STATS_ID.TOTAL_DISTANCE, TYPE.FLOAT, SAVE_TYPE.ACCUMULATE, false);
		CreateSpacing();
		CreateStats(STATS_ID.CURRENCY_COUNT, TYPE.INT, SAVE_TYPE.ACCUMULATE, true);
		CreateStats(STATS_ID.AMOUNT_SPEND, TYPE.INT, SAVE_TYPE.ACCUMULATE, false);
		CreateStats(STATS_ID.AMOUNT_MISSED, TYPE.INT, SAVE_TYPE.ACCUMULATE, false);
		CreateStats(STATS_ID.CURRENCY_RECORD, TYPE.INT, SAVE_TYPE.MAX, true);
		CreateStats(STATS_ID.AVERAGE_MERITS, TYPE.FLOAT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.AVERAGE_SPEED, TYPE.FLOAT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.SPEED_RECORD, TYPE.FLOAT, SAVE_TYPE.MAX, true);
		CreateStats(STATS_ID.AVERAGE_TIMER, TYPE.TIME, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.AVERAGE_DISTANCE, TYPE.FLOAT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.AVERAGE_CASH_MERITS, TYPE.FLOAT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.AVERAGE_TRICK_MERITS, TYPE.FLOAT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.AVERAGE_JUMPS, TYPE.FLOAT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.AVERAGE_JUMP_DISTANCE, TYPE.FLOAT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.TIME_RECORD, TYPE.TIME, SAVE_TYPE.MAX, true);
		CreateStats(STATS_ID.DISTANCE_RECORD, TYPE.FLOAT, SAVE_TYPE.MAX, true);
		CreateStats(STATS_ID.TRICK_MERITS_RECORD, TYPE.INT, SAVE_TYPE.MAX, true);
		CreateStats(STATS_ID.CASH_MERITS_RECORD, TYPE.INT, SAVE_TYPE.MAX, true);
		CreateStats(STATS_ID.COMBO_1_RECORD, TYPE.INT, SAVE_TYPE.MAX, true);
		CreateStats(STATS_ID.COMBO_2_RECORD, TYPE.INT, SAVE_TYPE.MAX, true);
		CreateStats(STATS_ID.COMBO_3_RECORD, TYPE.INT, SAVE_TYPE.MAX, true);
		CreateStats(STATS_ID.JUMP_DISTANCES, TYPE.FLOAT, SAVE_TYPE.ACCUMULATE, false);
		CreateStats(STATS_ID.JUMPS, TYPE.INT, SAVE_TYPE.ACCUMULATE, false);
		CreateStats(STATS_ID.BOOST_JUMPS, TYPE.INT, SAVE_TYPE.ACCUMULATE, false);
		CreateSpacing();
		CreateStats(STATS_ID.MUTE_SOUND, TYPE.INT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.MUTE_MUSIC, TYPE.INT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.VIBRATION, TYPE.INT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.SFX_VOLUME, TYPE.INT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.MUSIC_VOLUME, TYPE.INT, SAVE_TYPE.NONE, false);
		CreateStats(STATS_ID.TUTORIAL_COMPLETE, TYPE.INT, SAVE_TYPE.NONE, false);
	}
	
	private void CreateStats(STATS_ID id, TYPE type, SAVE_TYPE savetype, bool showInGameover)
	{
		Stats stats = new Stats();
		stats.id = id;
		stats.type = type;
		stats.savetype = savetype;
		stats.showInGameover = showInGameover;
		// Uses indexer assignment, so a repeated id replaces the earlier entry rather than
		// throwing.
		_stats[id] = stats;
	}
	
	// The first call takes SPACING1, the second SPACING2.
	private void CreateSpacing()
	{
		// Once both exist, a third call would replace SPACING2.
		CreateStats(_stats.ContainsKey(STATS_ID.SPACING1) ? STATS_ID.SPACING2 : STATS_ID.SPACING1, TYPE.SPACING, SAVE_TYPE.NONE, false);
	}
	
	public void Reset()
	{
		foreach (Stats stats in _stats.Values)
			stats.Reset();
	}
	
	/// <summary>
	/// Keeps the totals, so records survive; only the last run's values and record flags are
	/// cleared.
	/// </summary>
	public void ResetLatest()
	{
		foreach (Stats stats in _stats.Values)
		{
			stats.latest = 0;
			stats.isRecord = false;
		}
	}
	
	// Keeps value as the latest and merges it into the total by the stat's SAVE_TYPE.
	public void SetStats(STATS_ID id, float value)
	{
		Stats stats;
		// Ids outside the table are ignored without an error.
		if (!_stats.TryGetValue(id, out stats))
			return;
		
		stats.latest = value;
		switch (stats.savetype)
		{
			case SAVE_TYPE.ACCUMULATE:
				// For example, a total of 10 and a value of 3 give 13.
				stats.total += value;
				break;
			case SAVE_TYPE.MAX:
				// The value must be strictly greater, so one equal to the record is not a new
				// record. Against a total of 0 any positive value counts and no zero or negative
				// one does.
				stats.isRecord = value > stats.total;
				if (stats.isRecord)
					stats.total = value;
				break;
			case SAVE_TYPE.MIN:
				// A stored 0 is treated as unset, so the first value always records, and after a 0
				// the next value records whatever it is.
				stats.isRecord = stats.total == 0 || value < stats.total;
				if (stats.isRecord)
					stats.total = value;
				break;
		}
	}
	
	// A stat outside the table reads 0.
	public float GetStat(STATS_ID id)
	{
		// Reads the total, not the latest run's value.
		Stats stats;
		return _stats.TryGetValue(id, out stats) ? stats.total : 0;
	}
	
	/// <summary>
	/// Overwrites the total directly, without touching latest or isRecord, and does nothing for an
	/// unknown id.
	/// </summary>
	public void StatIs(STATS_ID id, float value)
	{
		Stats stats;
		if (_stats.TryGetValue(id, out stats))
			stats.total = value;
	}
	
	// Null for a spacing or a stat outside the table. TIME reads m:ss, FLOAT two decimals.
	public string GetStatFancy(STATS_ID id)
	{
		Stats stats;
		if (!_stats.TryGetValue(id, out stats))
			return null;
		
		switch (stats.type)
		{
			case TYPE.TIME:
				// Truncates to whole seconds and leaves minutes uncapped: 125.9 reads 2:05 and
				// 3725 reads 62:05.
				int seconds = (int) stats.total;
				return (seconds / 60) + ":" + (seconds % 60).ToString("00");
			case TYPE.FLOAT:
				// The invariant culture keeps a dot as the separator on any device locale; 3.456
				// reads 3.46.
				return stats.total.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
			case TYPE.INT:
				// The cast truncates, so 7.9 reads 7.
				return ((int) stats.total).ToString();
		}
		return null;
	}
	
	public STATS_ID[] GetStats()
	{
		// Returns a copy of the keys, so changing the array leaves the table alone.
		return new List<STATS_ID>(_stats.Keys).ToArray();
	}
	
	public bool GetUnlocked(ShipWheel.ShipEntry ship)
	{
		return ship.own;
	}
	
	// Stats by name, used by the run.
	public class NamedStat
	{
		public float value;
	}
	
	private readonly Dictionary<string, NamedStat> _namedStats = new Dictionary<string, NamedStat>();
	
	// The stat that keeps the best stored score.
	public string H_ID = "highscore";
	
	public NamedStat GetStat(string name)
	{
		NamedStat stat;
		// A miss creates and stores a zeroed entry, so reading a name also adds it.
		if (!_namedStats.TryGetValue(name, out stat))
			_namedStats[name] = stat = new NamedStat();
		return stat;
	}
	
	// Saved data lives in memory, so a stat is kept whether or not save is asked for.
	public void SetStat(string name, float value, bool save = true)
	{
		GetStat(name).value = value;
		// Only the exact name "score" is mirrored: setting 120 over a stored high of 100 raises it
		// to 120, while a lower score leaves it.
		if (name == "score" && value > GetStat(H_ID).value)
			GetStat(H_ID).value = value;
	}
	
	// A name ending in Max keeps the larger value; any other adds the run's value.
	public void ProcessStat(string name, float value)
	{
		NamedStat stat = GetStat(name);
		// For example, "speedMax" at 30 given 25 stays 30, while "coins" at 30 given 25 becomes
		// 55.
		stat.value = name.EndsWith("Max") ? Mathf.Max(stat.value, value) : stat.value + value;
	}
	
	public int IncrStatValue(string name)
	{
		// Increments the stored float and returns it truncated: 2.5 becomes 3.5 and returns 3, and
		// an unknown name returns 1.
		return (int) ++GetStat(name).value;
	}
}
