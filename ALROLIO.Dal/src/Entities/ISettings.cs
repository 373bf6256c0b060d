using System;
using ALROLIO.Versioning;

namespace ALROLIO.Dal.Entities
{
    public interface ISettings
    {
        int HotelKeyCounter { get; set; }

        /// <summary>
        /// StartGuestTime and EndGuestTime are TimeSpan values, not dates, so they carry no day.
        /// </summary>
        TimeSpan StartGuestTime { get; set; }

        TimeSpan EndGuestTime { get; set; }

        OperationMode OperationMode { get; set; }
        
        /// <summary>
        /// CurrentCulture and KeypadCulture are separate, so the keypad language can differ from
        /// the UI.
        /// </summary>
        string CurrentCulture { get; set; }
        
        string KeypadCulture { get; set; }
        
        bool ProgKeypadLanguage { get; set; }
        
        bool IsEnergySavingModeOn { get; set; }
        
        bool IsBlockEKeyChannel { get; set; }
        
        string AdminCode { get; set; }

        string DatabaseIdentifier { get; set; }
      
        bool ShowAdminCodeInPlainText { get; set; }
        
        /// <summary>
        /// Each history password has a matching Use... flag next to it.
        /// </summary>
        string ReadHistoryPassword { get; set; }
        
        bool UseReadHistoryPassword { get; set; }
        
        string DisplayHistoryPassword { get; set; }
        
        bool UseDisplayHistoryPassword { get; set; }
        
        string CurrentTheme { get; set; }
        
        string HistoryFolder { get; set; }

        /// <summary>
        /// A byte, so the port number ranges from 0 to 255.
        /// </summary>
        byte AdapterComPortNumber { get; set; }
        /// <summary>
        /// автоматический выбор адаптера
        /// </summary>
        bool AutomaticAdapterSelection { get; set; }

        AppVersion DatabaseVersion { get; set; }

        /// <summary>Счетчик присвоения индекса порядку создания сущности. В интерфейсе View
        /// кнопки для работы с сущностями упорядочены по этому индексу</summary>
        long OrderCounter { get; set; }
        /// <summary>Счетчик присвоения индекса устройству чтения временной точки считывания
        /// в базе считывателей. В интерфейсе View устройства в списке считывателей
        /// упорядочены по этому индексу</summary>
        long TimePointCounter { get; set; }
        /// <summary>Размер страницы выгружаемых событий в табл базы RD-считывателей</summary>
        int PageSize { get; set; }
    }
}
