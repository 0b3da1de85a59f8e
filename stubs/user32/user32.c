/* Stand-in for Windows' user32.dll: only ShowWindow, which UCXSetupHelper calls to hide its
   console window. There is no console window here to hide, so it does nothing. */
int ShowWindow(void *hWnd, int nCmdShow)
{
    return 0;
}
