/*
 * View models for the client screens: choosing the current client, listing clients in a grid, and
 * editing one client with validation. They also show the client's balances, locations, users,
 * target bonuses, threaded comments, visits and sales-person reports. The models are plain
 * properties. The only logic is the computed IsClientTypeSelected flag on the edit model, which
 * makes the form invalid unless at least one client role is ticked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace B2BAdmin.ViewModels
{
    public class ClientModel
    {
        /// <summary>
        /// Id is nullable, so a model can stand for no client yet.
        /// </summary>
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public byte[] Image { get; set; }
        public string ImageType { get; set; }
        public bool ConnectionString { get; set; }
    }

    public class GetSelectedClientResponse
    {
        public ClientModel SelectedClient { get; set; }
        /// <summary>
        /// MasterClientId is nullable and may be absent even when a client is selected.
        /// </summary>
        public Guid? MasterClientId { get; set; }
    }

    public class SelectClientCommand
    {
        /// <summary>
        /// Both ids are non-nullable Guids, unlike the nullable ids in the response above.
        /// </summary>
        public Guid UserId { get; set; }
        public Guid ClientId { get; set; }
    }

    public class ClientsGridModel
    {
        public Guid uid { get; set; }
        public string Name { get; set; }
        public string ExternalUid { get; set; }
        public string Street { get; set; }
        public string Contact { get; set; }
        public string GroupName { get; set; }
        public bool Active { get; set; }
        public bool IsClient { get; set; }
        public bool IsPartner { get; set; }
        public bool IsPerson { get; set; }
        public bool IsProvider { get; set; }
    }

    public class EditClientModel
    {
        /// <summary>
        /// Uid is nullable, so the same model can serve a client that has no id yet.
        /// </summary>
        public Guid? Uid { get; set; }
        [Required]
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Contact { get; set; }
        /// <summary>
        /// SalesPersonId and ClientGroupId are nullable, so a client may have no sales person or
        /// group.
        /// </summary>
        public Guid? SalesPersonId { get; set; }
        public Guid? ClientGroupId { get; set; }
        public string Giro { get; set; }
        /// <summary>
        /// CurrentDiscount and CreditAmount are non-nullable decimals, so an unset value is 0
        /// rather than null.
        /// </summary>
        public decimal CurrentDiscount { get; set; }
        public decimal CreditAmount { get; set; }
        public string ExternalId { get; set; }
        public string Domain { get; set; }
        public string PartnerName { get; set; }
        public Guid PartnerClientUid { get; set; }
        public bool IsPerson { get; set; }
        public bool IsClient { get; set; }
        public bool IsProvider { get; set; }
        public bool IsPartner { get; set; }
        /// <summary>
        /// A bool Range from true to true accepts only true, so validation fails unless IsClient,
        /// IsProvider or IsPartner is set. IsPerson does not count: with IsPerson alone, the flag
        /// stays false and the form is invalid.
        /// </summary>
        [Range(typeof(bool), "true", "true")]
        public bool IsClientTypeSelected => IsClient || IsProvider || IsPartner;
        public bool CreateUser { get; set; }
        public int ClientType { get; set; }
        public byte[] Logo { get; set; }
        public string LogoType { get; set; }
    }

    public class ClientInfoModel
    {
        /// <summary>
        /// The balance figures are stored as delivered, and none of them is computed from the
        /// others in this class.
        /// </summary>
        public decimal Zaduzenja { get; set; }
        public decimal Uplate { get; set; }
        public decimal SaldoValuta { get; set; }
        public decimal SaldoVanValute { get; set; }
        /// <summary>
        /// A nullable day count, so a client with no recorded visit can show null instead of a
        /// number.
        /// </summary>
        public int? DaniBezPosjete { get; set; }
        public decimal OsnovniRabat { get; set; }
        public string ValutaPlacanja { get; set; }
        public DateTime? PosljednjeTrebovanje { get; set; }
    }

    public class ClientLocationModel
    {
        public Guid Uid { get; set; }
        public Guid ClientId { get; set; }
        public string ExternalId { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string SalesPersonName { get; set; }
        public Guid? SalesPersonUid { get; set; }
    }

    public class ClientUserModel
    {
        public Guid Uid { get; set; }
        public Guid? UserId { get; set; }
        public string UserName { get; set; }
        public string UserEmail { get; set; }
        /// <summary>
        /// UserType and suspended are shorts rather than enums or bools, so their meaning depends
        /// on the values the caller uses.
        /// </summary>
        public short UserType { get; set; }
        public short suspended { get; set; }
    }

    public class UserModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
    }

    public class GuidNameModel
    {
        public Guid uid { get; set; }
        public string name { get; set; }
    }

    public class ClientTargetBonusModel
    {
        public Guid Uid { get; set; }
        public Guid ClientUid { get; set; }
        public decimal Target { get; set; }
        public decimal Bonus { get; set; }
        public string TargetType { get; set; }
        /// <summary>
        /// Nothing here checks that StartDate comes before EndDate.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Active { get; set; }
    }

    public class FceBonusesPerClientView
    {
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public decimal Total { get; set; }
        public decimal Target { get; set; }
        public decimal Bonus { get; set; }
    }

    public class ClientCommentModel
    {
        public Guid comment_uid { get; set; }
        public Guid client_uid { get; set; }
        public Guid comment_type_uid { get; set; }
        public string comment_type_name { get; set; }
        public string username { get; set; }
        public DateTime create_date { get; set; }
        public string DecodedComment { get; set; }
        public string new_replay { get; set; }
        /// <summary>
        /// replies holds models of the same type, so a comment tree can nest to any depth. It may
        /// be null when no replies are loaded.
        /// </summary>
        public List<ClientCommentModel> replies { get; set; }
    }

    public class CommentReplyModel
    {
        public Guid ClientId { get; set; }
        /// <summary>
        /// CommentId is nullable, so a message can be sent without pointing at an existing comment.
        /// </summary>
        public Guid? CommentId { get; set; }
        public Guid CommentTypeId { get; set; }
        public Guid UserId { get; set; }
        public string Message { get; set; }
    }

    public class VisitModel
    {
        public Guid DocumentId { get; set; }
        public DateTime VisitDate { get; set; }
        public string SalesPerson { get; set; }
        public bool Trebovanje { get; set; }
    }

    public class SellermanReportList
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The last coordinates are nullable, so a sales person with no known position has both set
        /// to null.
        /// </summary>
        public double? last_latitude { get; set; }
        public double? last_longitude { get; set; }
        public decimal TotalSales { get; set; }
        public string CurrencyIso { get; set; }
        /// <summary>
        /// Planned and completed visit counts are separate ints, and no ratio between them is
        /// stored.
        /// </summary>
        public int TotalVisitsPlan { get; set; }
        public int TotalVisitsDone { get; set; }
    }

    public class ReportBySalesPersonModel
    {
        public Guid Uid { get; set; }
        public string SalesPersonName { get; set; }
        public decimal Total { get; set; }
    }
}
