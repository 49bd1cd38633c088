/// <summary>
/// Indexes TransitionManager.m_transitions: the set played when a panel comes in or goes out.
/// </summary>
public enum TransitionPlacement
{
    BringIn = 0,
    Dismiss = 1
}
