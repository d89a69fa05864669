/// <summary>
/// Four states a strip passes through: closed, opening, open, closing.
/// </summary>
public enum StripAnimState { isClosed, isOpening, isOpen, isClosing }
