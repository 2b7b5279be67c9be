/// <summary>
/// Contract for a view that can be loaded, unloaded and refreshed with a flag.
/// </summary>
public interface ISampleAppUIView
{

	void LoadView();
	void UnLoadView();
	void UpdateUI(bool tf);
}
