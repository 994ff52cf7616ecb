/// <summary>
/// Dimension presets: Default plus two named variants, one tall and one wide.
/// </summary>
public enum PresetDimension {
	Default,
	HTCLegendTall,
	HTCLegendWide
}
