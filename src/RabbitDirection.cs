/// <summary>
/// Twelve values: eight directions, three pick variants, and stop.
/// </summary>
public enum RabbitDirection
{
    UP ,
    DOWN ,
    LEFT ,
    RIGHT ,
    TOP_RIGHT ,
    TOP_LEFT , 
    BOTTOM_RIGHT ,
    BOTTOM_LEFT,
    PICK_RIGHT,
    PICK_LEFT,
    PICK,
    STOP
}
