/// <summary>
/// One step of the tutorial, run by TutorialDirector.
/// </summary>
public interface TutorialState
{
	void Init(TutorialDirector director);
	void Execute();
	void Dispose();
}
