public class Character {
    public string code;
    public string fullName;
    public string firstName;
    public bool offerSale;
    private Stats stats;
    
    public Character() {
    
    }
    public virtual int Level() { return -1; }
    public Stats GetStats() {
        return GetStats(false);
    }
    /// <summary>
    /// Stats are cached and rebuilt from Level() only on first use or when reset is true; the base
    /// Level() returns -1.
    /// </summary>
    public Stats GetStats(bool reset) {
        if (reset) {
            stats = null;
        }
        if (stats == null) {
            stats = new Stats(this.Level());
        }
        return stats;
    }
    /// <summary>
    /// Replaces the cached stats whatever Level() returns, so later GetStats() calls see this
    /// level.
    /// </summary>
    public Stats GetStatsResetForLevel(int level) {
        stats = new Stats(level);
        return stats;
    }

    // if these are being used as intended the level probably should
    // have been calced a long time ago
    public virtual void ComputeStats() { }
}
