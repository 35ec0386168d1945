/// <summary>
/// Map display modes: none, minimap with or without hints, or full screen.
/// </summary>
public enum MiniMapState{
	Null,
	MiniMapWithHints ,
	MiniMapWithoutHints ,
	FullScreenMap 
}
