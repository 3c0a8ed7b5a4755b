/*
 * Stand-in for the one Windows user32 call that BadgeMaker makes, ShowCaret (BTextBox.OnClick).
 * Mono maps user32 to its own library, which lacks it; Mono looks first for libuser32.so beside
 * the exe, and the build puts this there. There is no Windows caret to show under Mono, whose text
 * box draws its own, so it does nothing and reports success.
 */
int ShowCaret(void *hWnd)
{
    return 1;
}
