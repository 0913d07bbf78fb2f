namespace WKLocalizationDebugger.Scanners;

/// <summary>
/// Something the Scan tab can run: it collects what it finds when scanned.
/// </summary>
public interface IScanner
{
    void Scan();
}
