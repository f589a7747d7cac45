using AutoMapper;

namespace EVRINO.Belsatix.Busines.Helpers;

/// <summary>
/// Определяет профиль для конфигурации отображений в AutoMapper.
/// </summary>
/// <remarks>Использование данного профиля позволяет централизованно описывать правила отображения типов без
/// необходимости ручного указания сопоставлений для каждого случая использования AutoMapper. Для добавления новых
/// отображений следует создавать экземпляры <see cref="Profile"/> и регистрировать их в соответствии с рекомендациями AutoMapper.</remarks>
public class MappingProfile : Profile
{
    /// <summary>
    /// Определяет профиль для конфигурации отображений в AutoMapper.
    /// </summary>
    /// <remarks>Использование данного профиля позволяет централизованно описывать правила отображения типов без
    /// необходимости ручного указания сопоставлений для каждого случая использования AutoMapper. Для добавления новых
    /// отображений следует создавать экземпляры <see cref="Profile"/> и регистрировать их в соответствии с рекомендациями AutoMapper.</remarks>
    public MappingProfile()
    {
        // Настройка отображения из Model_SubscribeClients_GetList_v5 в CSubscribeClient
        CreateMap<Api.v5.Models.SubscribeClients.Model_SubscribeClients_GetList_v5, Definitions.CSubscribeClient>();
        
        // Настройка отображения из Model_Notifications_GetList_v5 в CNotification
        CreateMap<Api.v5.Models.Notifications.Model_Notifications_GetList_v5, Definitions.CNotification>();

        // Настройка отображения из Model_Talks_GetList_v5 в CTalk
        CreateMap<Api.v5.Models.Talks.Model_Talks_GetList_v5, Definitions.CTalk>();

        // Настройка отображения из Model_Talks_GetList_Attachment_v5 в CTalk_Attachment
        CreateMap<Api.v5.Models.Talks.Model_Talks_GetList_Attachment_v5, Definitions.CTalk_Attachment>();

        // Настройка отображения из Model_Talks_AI_ChatMessage_v5 в CTalk_AI
        CreateMap<Api.v5.Models.Talks_AI.Model_Talks_AI_ChatMessage_v5, Definitions.CTalk_AI>();

        // Настройка отображения из Talk_AI в CTalk_AI
        CreateMap<Database.Definitions.Talk_AI, Definitions.CTalk_AI>();

        // Настройка отображения из Model_Faq_GetList в CFaq
        CreateMap<Api.v5.Models.FAQ.Model_Faq_GetList, Definitions.CFaq>();
    }
}
