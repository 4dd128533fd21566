/*
 * Checks the rules behind game over and the score screens through Configuration's static
 * properties: the local top-ten list, the stat operations, tag unlocking and encrypted storage.
 * Each test opens its own TestGame and disposes it with using. StatsWith and LocalScores turn the
 * Hashtable lists into values that are easy to assert. Assigning a property stores it in
 * PlayerPrefs and reading it loads it back, as the last test shows, so the asserts check what was
 * stored.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules game over and the score screens rest on: top 10, stats, tags, encrypted prefs.</summary>
public class RuleTests
{
	/// <summary>
	/// Takes Configuration.statsTemplate and overwrites the value of every row whose id string
	/// equals a passed enum name. Rows not named keep their template values, and a pair that
	/// matches no row changes nothing. The list is returned rather than stored, so callers must
	/// assign it to localStats themselves.
	/// </summary>
	static ArrayList StatsWith(params (Stats id, int value)[] values)
	{
		ArrayList stats = Configuration.statsTemplate;
		foreach (Hashtable s in stats)
			foreach (var (id, value) in values)
				if ((string)s["id"] == id.ToString()) s["value"] = value;
		return stats;
	}

	/// <summary>
	/// Keeps only rows whose submitted flag matches, parses each score through ToString so a boxed
	/// int or a string both work, and sorts ascending so insertion order never affects the asserts.
	/// </summary>
	static int[] LocalScores(bool submitted)
	{
		return Configuration.localScores.Cast<Hashtable>().Where(s => (bool)s["submitted"] == submitted)
			.Select(s => int.Parse(s["score"].ToString())).OrderBy(v => v).ToArray();
	}

	[Fact]
	public void LocalTopTenKeepsAllUntilFullThenTiesReplaceTheLowestAndLowerAreDropped()
	{
		using TestGame game = new TestGame(null, false);
		// Fills the list to ten: 0, then 200 to 1000, leaving out 100.
		Configuration.addToLocalScores(0);
		for (int i = 2; i <= 10; i++) Configuration.addToLocalScores(i * 100);
		Assert.Equal(new[] { 0, 200, 300, 400, 500, 600, 700, 800, 900, 1000 }, LocalScores(false));
		ArrayList all = Configuration.localScores;
		// Marks every entry submitted and writes the list back, so each later addition is the only
		// unsubmitted row and can be told apart.
		foreach (Hashtable s in all) s["submitted"] = true;
		Configuration.localScores = all;

		// The list is full and -1 is below its lowest score of 0, so it is dropped: the count
		// stays 10 and no unsubmitted row appears.
		Configuration.addToLocalScores(-1);
		Assert.Equal(10, Configuration.localScores.Count);
		Assert.Empty(LocalScores(false));
		// A 0 ties the lowest score and replaces it: the new 0 is unsubmitted and only nine
		// submitted rows remain, so the old 0 was removed.
		Configuration.addToLocalScores(0);
		Assert.Equal(new[] { 0 }, LocalScores(false));
		Assert.Equal(9, LocalScores(true).Length);
		// 500 beats the lowest entry, which is now the unsubmitted 0, so that entry goes; the
		// older submitted 500 stays, leaving one new 500 and nine submitted scores from 200 to
		// 1000.
		Configuration.addToLocalScores(500);
		Assert.Equal(new[] { 500 }, LocalScores(false));
		Assert.Equal(new[] { 200, 300, 400, 500, 600, 700, 800, 900, 1000 }, LocalScores(true));
	}

	[Fact]
	public void StatOperationsAddKeepGreaterKeepMinorAfterAFirstValueAndSet()
	{
		using TestGame game = new TestGame(null, false);
		// Seeds highestLevel at 5 so the greater operation has an earlier value to beat.
		Configuration.localStats = StatsWith((Stats.highestLevel, 5));
		StatsManager stats = (StatsManager)new GameObject("stats").AddComponent(typeof(StatsManager));

		// add accumulates from the template value: 2 and then 3 give 5.
		stats.updateStat(Stats.gamesPlayed, 2, StatOperation.add);
		stats.updateStat(Stats.gamesPlayed, 3, StatOperation.add);
		Assert.Equal(5, ScoreTests.Stat(Stats.gamesPlayed));
		// greater keeps the larger value: 3 loses to 5, then 7 replaces it.
		stats.updateStat(Stats.highestLevel, 3, StatOperation.greater);
		Assert.Equal(5, ScoreTests.Stat(Stats.highestLevel));
		stats.updateStat(Stats.highestLevel, 7, StatOperation.greater);
		Assert.Equal(7, ScoreTests.Stat(Stats.highestLevel));
		// As the test name says, the first minor value is stored as given; after that only a
		// smaller value replaces it, so 12 is ignored and 4 wins.
		stats.updateStat(Stats.shortestPlayTime, 9, StatOperation.minor);
		Assert.Equal(9, ScoreTests.Stat(Stats.shortestPlayTime));
		stats.updateStat(Stats.shortestPlayTime, 12, StatOperation.minor);
		Assert.Equal(9, ScoreTests.Stat(Stats.shortestPlayTime));
		stats.updateStat(Stats.shortestPlayTime, 4, StatOperation.minor);
		Assert.Equal(4, ScoreTests.Stat(Stats.shortestPlayTime));
		// set overwrites whatever is there, so 9 and then 2 leaves 2.
		stats.updateStat(Stats.lastPlayTime, 9, StatOperation.set);
		stats.updateStat(Stats.lastPlayTime, 2, StatOperation.set);
		Assert.Equal(2, ScoreTests.Stat(Stats.lastPlayTime));
		// Updates change values in place, and the list still holds its 20 rows.
		Assert.Equal(20, Configuration.localStats.Count);
		Assert.Equal(3, StatsManager.GetCharacterLevel(26));
		Assert.Equal(0, StatsManager.GetCharacterLevel(0));
	}

	[Fact]
	public void AchievementTagsUnlockByTheirComparators()
	{
		using TestGame game = new TestGame(null, false);
		Configuration.localStats = StatsWith((Stats.beesHit, 5), (Stats.shortestPlayTime, 3));
		ArrayList tags = new ArrayList();
		// Builds one tag row; its order is its position in the list.
		void Tag(string name, Stats stat, string comparator, int trigger, int unlocked = 0, int isChecked = 0) =>
			tags.Add(new Hashtable { ["name"] = name, ["statid"] = stat.ToString(), ["comparator"] = comparator, ["trigger"] = trigger,
				["unlocked"] = unlocked, ["checked"] = isChecked, ["order"] = tags.Count });
		// bees5 and quick3 sit exactly on their triggers, which shows both comparators include
		// equality; bees6 and quick2 miss by one.
		Tag("bees5", Stats.beesHit, "greaterorequal", 5);
		Tag("bees6", Stats.beesHit, "greaterorequal", 6);
		Tag("quick3", Stats.shortestPlayTime, "minororequal", 3);
		Tag("quick2", Stats.shortestPlayTime, "minororequal", 2);
		Tag("neverWorse", Stats.worstScore, "minororequal", 100);
		// old is already unlocked but not checked, and it is reported as new although gamesPlayed
		// is far below 99; seen is unlocked and checked, and is not reported.
		Tag("old", Stats.gamesPlayed, "greaterorequal", 99, 1);
		Tag("seen", Stats.gamesPlayed, "greaterorequal", 0, 1, 1);
		Configuration.localTags = tags;

		Configuration.updateUnlockedTags();
		// New tags come back in list order: the freshly unlocked bees5 and quick3, plus the
		// unchecked old.
		Assert.Equal(new[] { "bees5", "quick3", "old" }, Configuration.NewTagsAvailable.Cast<string>());
		// Unlocked flags are compared through ToString because they may be stored as ints or as
		// strings.
		Assert.Equal(new[] { "1", "0", "1", "0", "0", "1", "1" }, Configuration.localTags.Cast<Hashtable>().Select(t => t["unlocked"].ToString()));
	}

	[Fact]
	public void PrefsAreStoredEncryptedAndReadBack()
	{
		using TestGame game = new TestGame(null, false);
		// Assigning localScores writes the prefLocalScores pref, which is stored encrypted, so the
		// raw score text does not appear in it.
		Configuration.localScores = TestGame.Scores(1234);
		string stored = PlayerPrefs.GetString("prefLocalScores");
		Assert.True(Security.IsEncrypted(stored, Configuration.EncryptionFlag));
		Assert.DoesNotContain("1234", stored);
		Assert.Equal("1234", ((Hashtable)Configuration.localScores[0])["score"].ToString());
		Assert.Equal("Jumpy", ((Hashtable)Configuration.localScores[0])["name"]);
		// Encrypt and Decrypt round-trip a non-ASCII string with the same key and flag.
		Assert.Equal("héllo", Security.Decrypt(Security.Encrypt("héllo", "pw", "#"), "pw", "#"));

		// A plain JSON string written directly to the pref is still read back.
		PlayerPrefs.SetString("prefLocalScores", "[{\"score\": 5}]");
		Assert.Equal("5", ((Hashtable)Configuration.localScores[0])["score"].ToString());
		// The stats are stored in reverse, yet they read back with order 0 to 19, so the order
		// field wins over position in the list.
		ArrayList stats = Configuration.statsTemplate;
		stats.Reverse();
		Configuration.localStats = stats;
		Assert.True(Security.IsEncrypted(PlayerPrefs.GetString("prefLocalStats"), Configuration.EncryptionFlag));
		Assert.Equal(Enumerable.Range(0, 20).Select(i => i.ToString()), Configuration.localStats.Cast<Hashtable>().Select(s => s["order"].ToString()));
	}
}
