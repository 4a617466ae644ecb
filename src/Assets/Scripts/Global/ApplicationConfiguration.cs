/// <summary>
/// Immutable holder for one display-mode flag, fixed when the object is constructed.
/// </summary>
public class ApplicationConfiguration
{
	private bool _isFourByThreeDisplayMode;

	public ApplicationConfiguration(bool isFourByThreeDisplayMode)
	{
		_isFourByThreeDisplayMode = isFourByThreeDisplayMode;
	}

	public bool isFourByThreeDisplayMode()
	{
		return _isFourByThreeDisplayMode;
	}
}
