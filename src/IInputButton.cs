/// <summary>
/// Reports through IsPushed whether a button is currently pushed.
/// </summary>
interface IInputButton
{
	bool IsPushed();
}
