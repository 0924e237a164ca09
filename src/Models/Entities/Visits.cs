/*
 * Entities for sales visits: a visit's client details and order totals, questionnaire answers with
 * their questions, seller summaries, uploaded file bytes and client coordinates. A
 * QuestionnaireAnswer owns a list of answered questions, and each one points at the question it
 * answers.
 */
using System;
using System.Collections.Generic;

namespace B2BAdmin.Models
{
    /// <summary>
    /// Declares no members, so implementing it adds no obligations.
    /// </summary>
    public interface IVisitClientScenarioQuestion
    {
    }

    public class DocumentAnswerClient
    {
        public Guid questionnaire_answer_uid { get; set; }
        public string client_name { get; set; }
        public string client_address { get; set; }
        public DateTime start_date { get; set; }
        /// <summary>
        /// end_date here and end_visit below are nullable, so a visit that has started but not
        /// ended can be represented.
        /// </summary>
        public DateTime? end_date { get; set; }
        public bool InCalendar { get; set; }
        public Guid? order_document_uid { get; set; }
        /// <summary>
        /// The totals are nullable, so a visit with no orders can report null rather than zero.
        /// </summary>
        public int? total_orders { get; set; }
        public decimal? total_orders_sum { get; set; }
        public decimal? total_invoices_sum { get; set; }
    }

    public class QuestionnaireAnswer
    {
        public Guid user_uid { get; set; }
        public string username { get; set; }
        public DateTime date { get; set; }
        public string client_name { get; set; }
        public string client_address { get; set; }
        public DateTime start_visit { get; set; }
        public DateTime? end_visit { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public List<QuestionnaireAnswerQuestion> QuestionnaireAnswerQuestions { get; set; }
    }

    public class QuestionnaireAnswerQuestion
    {
        public QuestionnaireQuestion QuestionnaireQuestion { get; set; }
        /// <summary>
        /// Each answer is stored as a string whatever the question's type, so numeric or choice
        /// answers must be parsed by the reader.
        /// </summary>
        public string value { get; set; }
    }

    public class QuestionnaireQuestion
    {
        public string group { get; set; }
        public string type { get; set; }
        public string title { get; set; }
        /// <summary>
        /// options is a single string, not a list; splitting it into choices is up to the code that
        /// renders the question.
        /// </summary>
        public string options { get; set; }
        public int sort_order { get; set; }
    }

    public class SellersReview
    {
        public string seller_name { get; set; }
        public DateTime date { get; set; }
        public string review { get; set; }
        public int calendar_total { get; set; }
        public int visit_count { get; set; }
        public int order_count { get; set; }
    }

    public class UploadedFile
    {
        public byte[] FileContents { get; set; }
    }

    public class ClientLocation
    {
        public string name { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
