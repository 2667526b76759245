/*
 * Keeps scoring tallies for one side across five sets, stored as StatsScore buckets. The add
 * methods pick the target set from MatchLogic.CurrentSet() and step back one set when
 * MatchLogic.setFinished is true, then apply a signed delta and record which category changed
 * last. The set methods overwrite one set's count, the get methods read one set, and the All
 * methods sum every bucket. Set numbers are 1-based throughout.
 */
using System.Collections.Generic;

public class Stats {
    /// <summary>
    /// Set n lives at index n-1, so any set number outside 1..5 makes the List indexer throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private List<StatsScore> statsScoreSets;//set -1
    /// <summary>
    /// Category of the most recent win or opponent-error change. It stays NONE until an add*Win or
    /// addOpponentError call gets past its zero guard.
    /// </summary>
    private LastScore lastScore = LastScore.NONE;
    /// <summary>
    /// Category of the most recent attempt change. Only the add*Attempt methods update it.
    /// </summary>
    private LastScore lastAttempt = LastScore.NONE;

    public Stats() {
        statsScoreSets = new List<StatsScore>();
        // The count is fixed at five and buckets are never added later, so the All totals always
        // sum exactly five sets.
        for (int i = 0; i < 5; i++) {
            statsScoreSets.Add(new StatsScore());
        }
    }

    public void addAttackAttempt(int value) {
        int set = MatchLogic.CurrentSet();
        // Steps back when the set is flagged finished, so an input entered after a set ends still
        // counts toward that set. For example, CurrentSet() 3 with setFinished true writes to set
        // 2, which is index 1.
        if (MatchLogic.setFinished) {
            set--;
        }
        StatsScore statsScore = statsScoreSets[set - 1];
        // Attempts apply the delta with no guard, so a negative value can take the count below
        // zero, unlike the win and error counters.
        statsScore.AttackAttempt += value;
        lastAttempt = LastScore.ATTACK;
    }

    /// <summary>
    /// Overwrites the count for an explicit set number and leaves lastAttempt untouched.
    /// </summary>
    public void setAttackAttempt(int value, int set) {
        StatsScore statsScore = statsScoreSets[set - 1];
        statsScore.AttackAttempt = value;
    }

    public int getAttackAttempt(int set) {
        return statsScoreSets[set - 1].AttackAttempt;
    }

    /// <summary>
    /// Sets not yet played stay at zero, so they add nothing to the total.
    /// </summary>
    public int getAttackAttemptAll() {
        int all = 0;
        for (int i = 0; i < statsScoreSets.Count; i++) {
            all += statsScoreSets[i].AttackAttempt;
        }
        return all;
    }

    public void addBlockAttempt(int value) {
        int set = MatchLogic.CurrentSet();
        if (MatchLogic.setFinished) {
            set--;
        }
        StatsScore statsScore = statsScoreSets[set - 1];
        statsScore.BlockAttempt += value;
        lastAttempt = LastScore.BLOCK;
    }

    public void setBlockAttempt(int value, int set) {
        StatsScore statsScore = statsScoreSets[set - 1];
        statsScore.BlockAttempt = value;
    }

    public int getBlockAttempt(int set) {
        return statsScoreSets[set - 1].BlockAttempt;
    }

    public int getBlockAttemptAll() {
        int all = 0;
        for (int i = 0; i < statsScoreSets.Count; i++) {
            all += statsScoreSets[i].BlockAttempt;
        }
        return all;
    }

    public void addServeAttempt(int value) {
        int set = MatchLogic.CurrentSet();
        if (MatchLogic.setFinished) {
            set--;
        }
        StatsScore statsScore = statsScoreSets[set - 1];
        statsScore.ServeAttempt += value;
        lastAttempt = LastScore.SERVE;
    }

    public void setServeAttempt(int value, int set) {
        StatsScore statsScore = statsScoreSets[set - 1];
        statsScore.ServeAttempt = value;
    }

    public int getServeAttempt(int set) {
        return statsScoreSets[set - 1].ServeAttempt;
    }

    public int getServeAttemptAll() {
        int all = 0;
        for (int i = 0; i < statsScoreSets.Count; i++) {
            all += statsScoreSets[i].ServeAttempt;
        }
        return all;
    }

    public void addAttackWin(int value) {
        int set = MatchLogic.CurrentSet();
        if (MatchLogic.setFinished) {
            set--;
        }
        StatsScore statsScore = statsScoreSets[set - 1];
        // A negative value is dropped only when this set's count is already zero, and then
        // lastScore is left unchanged too. For example, a count of 0 with value -1 returns early,
        // while a count of 2 with value -1 becomes 1.
        if (value < 0) {
            // Reads the same adjusted set as statsScore, so the guard checks the bucket that is
            // about to change.
            int attack = getAttackWin(set);
            if (attack == 0) {
                return;
            }
        }
        statsScore.AttackWin += value;
        // Also runs for a negative delta that passed the guard, so an undo still marks ATTACK as
        // the last score.
        lastScore = LastScore.ATTACK;
    }

    public void setAttackWin(int value, int set) {
        StatsScore statsScore = statsScoreSets[set - 1];
        statsScore.AttackWin = value;
    }

    public int getAttackWin(int set) {
        return statsScoreSets[set - 1].AttackWin;
    }

    public int getAttackWinAll() {
        int all = 0;
        for (int i = 0; i < statsScoreSets.Count; i++) {
            all += statsScoreSets[i].AttackWin;
        }
        return all;
    }

    public void addBlockWin(int value) {
        int set = MatchLogic.CurrentSet();
        if (MatchLogic.setFinished) {
            set--;
        }
        StatsScore statsScore = statsScoreSets[set - 1];
        // Same zero guard as the attack win: an undo on a set with no block wins is ignored.
        if (value < 0) {
            int block = getBlockWin(set);
            if (block == 0) {
                return;
            }
        }
        statsScore.BlockWin += value;
        lastScore = LastScore.BLOCK;
    }

    public void setBlockWin(int value, int set) {
        StatsScore statsScore = statsScoreSets[set - 1];
        statsScore.BlockWin = value;
    }

    public int getBlockWin(int set) {
        return statsScoreSets[set - 1].BlockWin;
    }

    public int getBlockWinAll() {
        int all = 0;
        for (int i = 0; i < statsScoreSets.Count; i++) {
            all += statsScoreSets[i].BlockWin;
        }
        return all;
    }

    public void addServeWin(int value) {
        int set = MatchLogic.CurrentSet();
        if (MatchLogic.setFinished) {
            set--;
        }
        StatsScore statsScore = statsScoreSets[set - 1];
        // Same zero guard: a negative serve delta on a zero count returns without touching
        // lastScore.
        if (value < 0) {
            int serve = getServeWin(set);
            if (serve == 0) {
                return;
            }
        }
        statsScore.ServeWin += value;
        lastScore = LastScore.SERVE;
    }

    public void setServeWin(int value, int set) {
        StatsScore statsScore = statsScoreSets[set - 1];
        statsScore.ServeWin = value;
    }

    public int getServeWin(int set) {
        return statsScoreSets[set - 1].ServeWin;
    }

    public int getServeWinAll() {
        int all = 0;
        for (int i = 0; i < statsScoreSets.Count; i++) {
            all += statsScoreSets[i].ServeWin;
        }
        return all;
    }

    public void addOpponentError(int value) {
        int set = MatchLogic.CurrentSet();
        if (MatchLogic.setFinished) {
            set--;
        }
        StatsScore statsScore = statsScoreSets[set - 1];
        // Opponent errors use the same guard as wins, and a successful change marks OPPONENT_ERROR
        // as the last score.
        if (value < 0) {
            int opponent = getOpponentError(set);
            if (opponent == 0) {
                return;
            }
        }
        statsScore.OpponentError += value;
        lastScore = LastScore.OPPONENT_ERROR;
    }

    public void setOpponentError(int value, int set) {
        StatsScore statsScore = statsScoreSets[set - 1];
        statsScore.OpponentError = value;
    }

    public int getOpponentError(int set) {
        return statsScoreSets[set - 1].OpponentError;
    }

    public int getOpponentErrorAll() {
        int all = 0;
        for (int i = 0; i < statsScoreSets.Count; i++) {
            all += statsScoreSets[i].OpponentError;
        }
        return all;
    }

    /// <summary>
    /// The property is read-write, so callers can override or clear the last category directly, for
    /// example back to NONE.
    /// </summary>
    public LastScore LastScore {
        get {
            return lastScore;
        }
        set {
            lastScore = value;
        }
    }

    /// <summary>
    /// Read-write counterpart of LastScore for attempts.
    /// </summary>
    public LastScore LastAttempt {
        get {
            return lastAttempt;
        }
        set {
            lastAttempt = value;
        }
    }

    /// <summary>
    /// Reports only the bucket for CurrentSet() and does not apply the setFinished step-back. Right
    /// after a set ends, it therefore shows the new set, not the one the add methods last updated.
    /// </summary>
    public override string ToString() {
        return string.Format("[Stats: AttackAttempt={0}, BlockAttempt={1}, ServeAttempt={2}, AttackWin={3}, BlockWin={4}, ServeWin={5}, OpponentError={6}]", 
            getAttackAttempt(MatchLogic.CurrentSet()),
            getBlockAttempt(MatchLogic.CurrentSet()),
            getServeAttempt(MatchLogic.CurrentSet()),
            getAttackWin(MatchLogic.CurrentSet()),
            getBlockWin(MatchLogic.CurrentSet()),
            getServeWin(MatchLogic.CurrentSet()),
            getOpponentError(MatchLogic.CurrentSet()));
    }
}
