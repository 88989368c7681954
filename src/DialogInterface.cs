// -3: BUTTON_NEUTRAL
// -2: BUTTON_NEGATIVE
// -1: BUTTON_POSITIVE
public enum DialogInterface { Positive = -1, Negative = -2, Neutral = -3 };
