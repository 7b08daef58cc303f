/// <summary>
/// A mode that the perfect button starts: PerfectManager runs one at a time.
/// </summary>
interface IPerfectMode
{
    void doPerfect();
    void stopPerfect();
    void afterStopPerfect();
    bool canPlayerShoot();
    bool canPlayerBeKilled();
}
