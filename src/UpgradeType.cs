// Only Weapon is named by a caller; Cell is the default mode.
public enum UpgradeType
{
    Cell,
    Weapon
}
