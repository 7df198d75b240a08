using System.Windows;



namespace SyreRex.IslamicCalender
{
    #region Islamic月を表したやつ
    /// <summary>
    /// The values run from 1 to 12 in calendar order, so a month number can be cast to this enum
    /// directly.
    /// </summary>
    public enum IslamicMonths
    {
        Muharram = 1,
        Safar = 2,
        /* this is also known as "Safer" in some culture*/
        Rabi_al_awwal = 3,
        Rabi_al_thani = 4, /* this is also known as "Rabi-al", or "akhir"*/
        Jumada_al_awwal = 5,
        Jumada_al_thani = 6, /* this is sometimes also known as "Jamada"*/
        Rajab = 7,
        Shaban = 8, /* this is also known as "Sha'ban"*/
        Ramadan = 9,
        Shawwal = 10,
        Dhu_al_Qidah = 11,
        Dhu_al_Hijjah = 12
    };
    #endregion
}
