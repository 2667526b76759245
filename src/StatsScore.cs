/// <summary>
/// Holds seven integer counters for a single set: attack, block and serve attempts, attack, block
/// and serve wins, and opponent errors. All start at zero, and each property reads or writes its
/// field directly with no range checks. Stats applies deltas through these properties, and the only
/// guard, on win and error counts reaching zero, lives in Stats.
/// </summary>
public class StatsScore {

    private int attackAttempt;
    private int blockAttempt;
    private int serveAttempt;
    private int attackWin;
    private int blockWin;
    private int serveWin;
    private int opponentError;

    public StatsScore() {

    }

    public int AttackAttempt {
        get {
            return attackAttempt;
        }
        set {
            attackAttempt = value;
        }
    }

    public int BlockAttempt {
        get {
            return blockAttempt;
        }
        set {
            blockAttempt = value;
        }
    }

    public int ServeAttempt {
        get {
            return serveAttempt;
        }
        set {
            serveAttempt = value;
        }
    }

    public int AttackWin {
        get {
            return attackWin;
        }
        set {
            attackWin = value;
        }
    }

    public int BlockWin {
        get {
            return blockWin;
        }
        set {
            blockWin = value;
        }
    }

    public int ServeWin {
        get {
            return serveWin;
        }
        set {
            serveWin = value;
        }
    }

    public int OpponentError {
        get {
            return opponentError;
        }
        set {
            opponentError = value;
        }
    }
}
