/* Stand-in for the two user32.dll functions that FormMain.MoveForm calls to drag its borderless
 * window. Mono has no user32; built as libuser32.so beside the program, where Mono looks for
 * "user32.dll". Both report success; the window is not moved. */
int ReleaseCapture(void)
{
    return 1;
}

int SendMessage(void *hwnd, int msg, int wParam, int lParam)
{
    return 1;
}
