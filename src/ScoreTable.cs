/*
 * Each Facebook score update rebuilds the table: scores flagged local are skipped and the rest are
 * sorted. The new list replaces the old one before onTableUpdated fires, and ProfilePictureCache
 * uses that event to fetch pictures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Friends' scores from Facebook, highest first, without the player's own.
/// </summary>
public class ScoreTable : MonoBehaviour
{
	public class TableEntry
	{
		public int score;
		public string socialId;
	}

	private static ScoreTable _instance;
	public static ScoreTable instance { get { return _instance; } }

	public static Action onTableUpdated;

	public List<TableEntry> tableEntryList = new List<TableEntry>();

	void Awake()
	{
		_instance = this;
		FacebookScoreRetriever.onScoresUpdated += OnScoresUpdated;
	}

	private void OnScoresUpdated(List<FacebookScoreRetriever.Score> scores)
	{
		var list = new List<TableEntry>();
		foreach (FacebookScoreRetriever.Score score in scores)
		{
			if (!score.local)
			{
				var entry = new TableEntry();
				entry.score = score.intValue;
				entry.socialId = score.playerId;
				list.Add(entry);
			}
		}
		// Comparing b with a gives descending order, so scores 5, 9 and 7 become 9, 7 and 5.
		list.Sort((a, b) => b.score.CompareTo(a.score));
		tableEntryList = list;
		if (onTableUpdated != null)
		{
			onTableUpdated();
		}
	}
}
