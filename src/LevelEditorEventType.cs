/// <summary>
/// Kinds of level editor change: a layout change or a parameter change.
/// </summary>
public enum LevelEditorEventType {
	LayoutChanged,
	ParameterChanged
}
