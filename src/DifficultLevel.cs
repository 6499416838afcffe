// Written from its callers: a difficulty level entry; the level generator lists none (its emulator returns null), so it holds nothing.
public class DifficultLevel
{
}
