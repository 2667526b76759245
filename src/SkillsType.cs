/// <summary>
/// The four team skills shown as rows of icons in SkillsPanel.
/// </summary>
public enum SkillsType
{
	Defence,
	Attack,
	Block,
	Serve
}
