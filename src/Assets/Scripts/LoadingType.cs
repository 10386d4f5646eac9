/// <summary>
/// Four scene loading choices: plain or additive, each also asynchronous.
/// </summary>
public enum LoadingType {
	Normal,
	Async,
	Additive,
	AdditiveAsync
}
