/// <summary>
/// Set on TouchScrolling in the scene; no script reads it.
/// </summary>
public enum SceneType {
}
