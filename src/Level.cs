/*
 * Holds the active level's data and its remaining moves and time as statics. Initialize loads a
 * LevelInfo and hooks move counting to GameEvents.OnUserMoveFinished. The other methods derive
 * stars and a horizontal column offset from that state.
 */
using UnityEngine;

class Level
{
	#region Properties
	public static LevelInfo current = null;

	private static int _moves = 0;
	public static int moves
	{
		get
		{
			return _moves;
		}
		set
		{
			_moves = value;
			GameEvents.OnMovesChanged();
		}
	}

	public static int time = 0;
	#endregion

	public static void Initialize(int level)
	{
		current = LevelsData.getLevel(level);

	    // Removing first keeps a repeat call from subscribing twice. Removing a handler that was
	    // never added does nothing.
	    GameEvents.OnUserMoveFinished -= OnMoveEndHandler;
		GameEvents.OnUserMoveFinished += OnMoveEndHandler;

		moves = current.movesCount;

		time = current.timeCount;
	}

	public static void OnMoveEndHandler()
	{
		// --moves writes through the setter, and the clamped result is then written again, so
		// OnMovesChanged fires twice. From 3, the first write gives 2 and the second writes 2.
		// From 0, the first write gives -1 and the clamp writes 0.
		moves = Mathf.Clamp(--moves, 0, int.MaxValue);
	}

	/// <summary>
	/// A score equal to a threshold earns that star.
	/// scoresStars[0] is not read, and the result is never below 1. Example with {1000, 2000,
	/// 3000}: 2999 gives 2, 3000 gives 3 and 0 gives 1.
	/// </summary>
	internal static int GetStarsCount(long scores, LevelInfo level = null)
	{
		// With no level given, current is used, so Initialize must have run. scoresStars needs at
		// least three entries, or indexing throws.
		if (level == null)
		{
			level = current;
		}

		if (scores >= level.scoresStars[2])
		{
			return 3;
		}
		else if (scores >= level.scoresStars[1])
		{
			return 2;
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// rightBlocks counts how many columns from x = 0 upward contain only whole or null cells.
	/// leftBlocks counts the same from the last column downward, where a mirrored cell is checked
	/// only when cell (x, y) is non-null. Counting stops at the first column that fails the test,
	/// and only x below FIELD_SIZE / 2 counts (x 0 to 4 for 9). With columns 0 and 1 all whole and
	/// the right edge open, the result is 2 - 0 = 2.
	/// </summary>
	internal static int GetOffset()
	{
		int leftBlocks = 0;
		int rightBlocks = 0;
		bool offsetFoundLeft = false;
		bool offsetFoundRight = false;

		for (int x = 0; x < GameConfig.FIELD_SIZE; x++)
		{
			bool leftNotProtected = true;
			bool rightNotProtected = true;

			for (int y = 0; y < GameConfig.FIELD_SIZE; y++)
			{
				Cell temp = Cell.GetCell(x, y);

				if (temp == null)
				{
					continue;
				}

				if (!temp.isWhole)
				{
					rightNotProtected = false;
				}

				temp = Cell.GetCell(GameConfig.FIELD_SIZE - 1 - x, y);

				if (temp != null && !temp.isWhole)
				{
					leftNotProtected = false;
				}
			}

			if (!offsetFoundLeft)
			{
				if (leftNotProtected)
				{
					if (x < GameConfig.FIELD_SIZE / 2f)
					{
						leftBlocks += 1;
					}
				}
				else
				{
					offsetFoundLeft = true;
				}
			}

			if (!offsetFoundRight)
			{
				if (rightNotProtected)
				{
					if (x < GameConfig.FIELD_SIZE / 2f)
					{
						rightBlocks += 1;
					}
				}
				else
				{
					offsetFoundRight = true;
				}
			}
		}

		return rightBlocks - leftBlocks;
	}
}
