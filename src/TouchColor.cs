/// <summary>
/// Four touch colours; Purple is value 0 and the default-initialised one.
/// </summary>
public enum TouchColor { Purple, Green, Orange, Red }
