namespace ALROLIO.Dal.Entities
{
    /// <summary> Тип интервала срабатывания таймера </summary>
    public enum IntervalTimerType
    {
        /// <summary>Выбирается оператором</summary>
        User=0,

        /// <summary> Реле постоянно включено - промежуток в табл TimerIntervals с
        /// IntervalType=Permanent</summary>
        Permanent=1,

        /// <summary> Управление реле осуществляется STE - промежуток в табл TimerIntervals с
        /// IntervalType=ALROLIOControl</summary>
        ALROLIOControl=2

    }
}
