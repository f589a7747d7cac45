/*
 * FAQ entry with a nullable ID and paired Russian and English titles and contents.
 */
namespace EVRINO.Belsatix.Busines.Api.v5.Models.FAQ
{
    public class Model_Faq_GetList
    {
        public int? ID { get; set; }
        public string Name_Ru { get; set; }
        public string Name_En { get; set; }
        public string Content_Ru { get; set; }
        public string Content_En { get; set; }
    }
}
