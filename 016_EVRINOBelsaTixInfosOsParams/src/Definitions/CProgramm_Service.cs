using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ServiceProcess;

namespace EVRINO.BelsaTix.Infos.OsParams.Definitions
{
    /// <summary>
    /// Предопределенный класс 'Службы ПК'
    /// </summary>
    public class CProgramm_Service
    {
        /// <summary>
        /// ID- записи
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Текущий статус службы
        /// </summary>      
        [DisplayName("Текущий статус")]
        [MinLength(150)]
        [MaxLength(150)]
        public string CurrentStatus { get; set; }

        /// <summary>
        /// Наименование службы (для запуска)
        /// </summary>      
        [DisplayName("Имя службы (системное)")]
        [UIHint("Hidden")]
        [MinLength(350)]
        [MaxLength(500)]
        public string ServiceName { get; set; }


        /// <summary>
        /// This property has no display label or length attributes, unlike its neighbours.
        /// </summary>
        public string Description { get; set; }




        /// <summary>
        /// Тип запуска
        /// </summary>      
        public ServiceStartMode RunType { get; set; }
        /// <summary>
        /// Тип запуска
        /// </summary>      
        [DisplayName("Тип запуска")]
        [MinLength(100)]
        [MaxLength(300)]
        [StringLength(150)]
        public string RunType_Str { get; set; }




        /// <summary>
        /// Наименование службы
        /// </summary>      
        [DisplayName("Наименование службы")]
        [MinLength(250)]
        [StringLength(0)]
        public string DisplayName { get; set; }



        /// <summary>
        /// Флаг - запущена служба или остановлена?
        /// </summary>
        [UIHint("Hidden")]
        public bool Flag_IsRunning { get; set; }

    }
}
