/*
 * Data shapes with the InFormo_ prefix, holding auto-properties only. Property names mix casings,
 * such as DANA_VALUTE, KomSifra and robaid. System.Text.Json matches names exactly unless
 * case-insensitive matching is on, as it is for the web defaults that ReadFromJsonAsync uses.
 * Renaming or re-casing a property can therefore change which key fills it.
 */
using System;

namespace B2BAdmin.ViewModels
{
    public class InFormo_AkcijaModel
    {
        public string Broj { get; set; }
        public string BrendSifra { get; set; }
        public string Naziv { get; set; }
        public string Opis { get; set; }
        /// <summary>
        /// DatumOd and DatumDo are DateTime?, and any lifted comparison against a null one is
        /// false.
        /// </summary>
        public DateTime? DatumOd { get; set; }
        public DateTime? DatumDo { get; set; }
        public string GrupaSifra { get; set; }
        public decimal? Kolicina { get; set; }
        public string KomSifra { get; set; }
        public DateTime? Kreirana { get; set; }
        public string Lokacija { get; set; }
        public string RobaSifra { get; set; }
        public string StOpis { get; set; }
        public string Strana { get; set; }
        public string StSifra { get; set; }
        /// <summary>
        /// A bool?, so SviUsloviNeophodni == true is needed to treat null as false.
        /// </summary>
        public bool? SviUsloviNeophodni { get; set; }
        public string Tip { get; set; }
        public decimal? Vrednost { get; set; }
    }

    public class InFormo_DrzavaModel
    {
        public string Id { get; set; }
        public string Naziv { get; set; }
        public string Opis { get; set; }
        public string Sifra { get; set; }
    }

    public class InFormo_KomitentCeneModel
    {
        public string KomSifra { get; set; }
        public string GrupaSifra { get; set; }
        public string GrupaNaziv { get; set; }
        /// <summary>
        /// Cena, CenaSaRabatom and the two rabat fields are independent decimal? values; no
        /// property is computed from another here.
        /// </summary>
        public decimal? Cena { get; set; }
        public decimal? CenaBodovi { get; set; }
        public decimal? CenaSaRabatom { get; set; }
        public int? DanaValute { get; set; }
        public DateTime? OdDatuma { get; set; }
        public decimal? RabatAkcijski { get; set; }
        public decimal? RabatOsnovni { get; set; }
        public string RobaNaziv { get; set; }
        public string RobaNazivKodKom { get; set; }
        public string RobaSifra { get; set; }
        public string RobaSifraKodKom { get; set; }
    }

    public class InFormo_KomitentModel
    {
        public string Id { get; set; }
        public string Naziv { get; set; }
        public string PartnerId { get; set; }
        public string Adresa { get; set; }
        public string Grad { get; set; }
        public string Baza { get; set; }
        public string CarBr { get; set; }
        /// <summary>
        /// DANA_VALUTE and DatumObrade are the only non-string properties of this class, so every
        /// other value arrives as text.
        /// </summary>
        public int? DANA_VALUTE { get; set; }
        public DateTime? DatumObrade { get; set; }
        public string Delatnost { get; set; }
        public string DRZAVA { get; set; }
        public string Email { get; set; }
        public string PDV { get; set; }
        public string PostanskiBroj { get; set; }
        public string PozivNaBroj { get; set; }
        public string RegBroj { get; set; }
        public string Sifoperat { get; set; }
        public string Sifra { get; set; }
        public string SifraDelatnosti { get; set; }
        public string Tel { get; set; }
        public string Veza { get; set; }
        public string VlasnikSifra { get; set; }
        public string VrstaSvojine { get; set; }
        /// <summary>
        /// Ziroracun and Ziroracun1 are two separate strings, not a list, so a third value has
        /// nowhere to go.
        /// </summary>
        public string Ziroracun { get; set; }
        public string Ziroracun1 { get; set; }
    }

    public class InFormo_MestoIsporukeModel
    {
        public string Sifra { get; set; }
        public string KomitentSifra { get; set; }
        public string Ekspozitura { get; set; }
        public string Adresa { get; set; }
        public string Email { get; set; }
        public string Kontakt { get; set; }
        public string Mesto { get; set; }
        public string Ptt { get; set; }
        public string RadnaJedinica { get; set; }
    }

    public class InFormo_RobaKompozitniModel
    {
        /// <summary>
        /// pozicija is int?, and sorting by it with the default comparer puts nulls first.
        /// </summary>
        public int? pozicija { get; set; }
        public string opis { get; set; }
        public string vr_opis { get; set; }
        public string vr_sifra { get; set; }
    }

    public class InFormo_RobaModel
    {
        /// <summary>
        /// id and unique_id are both strings; nothing here ties one to the other or checks that
        /// they differ.
        /// </summary>
        public string id { get; set; }
        public string unique_id { get; set; }
        public string name { get; set; }
        public string barcode { get; set; }
        public string category_id { get; set; }
        /// <summary>
        /// price, stock and unitWeight are nullable, so stock ?? 0 is needed before comparing or
        /// adding, since lifted operators return null or false.
        /// </summary>
        public decimal? price { get; set; }
        public string status { get; set; }
        public decimal? stock { get; set; }
        public string unit { get; set; }
        public decimal? unitWeight { get; set; }
    }

    public class InFormo_RobaPosebniModel
    {
        /// <summary>
        /// robaid is lowercase, while other classes use RobaSifra; with exact-case matching, only a
        /// key spelled robaid binds here.
        /// </summary>
        public string robaid { get; set; }
        public decimal? procmarze { get; set; }
        public decimal? nabcen { get; set; }
        public string KOMP { get; set; }
        public string OPIS { get; set; }
        public decimal? prockala { get; set; }
        public decimal? procrabata { get; set; }
    }

    public class InFormo_RobaStanjeModel
    {
        public string RobaSifra { get; set; }
        /// <summary>
        /// Kolicina minus Rezervisano, for example 5 and null, gives null rather than 5 unless each
        /// is coalesced first.
        /// </summary>
        public decimal? Kolicina { get; set; }
        public decimal? Rezervisano { get; set; }
        public string LokacijaSifra { get; set; }
        public string LokacijaNaziv { get; set; }
    }

    public class InFormo_RobnaGrupaModel
    {
        public string id { get; set; }
        public string sifra { get; set; }
        public string naziv { get; set; }
        public string opis { get; set; }
        public string pripada { get; set; }
        public string poreklo { get; set; }
        public string IdVlasnika { get; set; }
        public string R { get; set; }
        public string M { get; set; }
        /// <summary>
        /// POPUST is the only number in this class; every other member, including pripada and
        /// IdVlasnika, is a string.
        /// </summary>
        public decimal? POPUST { get; set; }
    }

    public class InFormo_SyncLogModel
    {
        /// <summary>
        /// uid is a string here, unlike the Guid uid of the B2BAdmin.Models classes, so comparing
        /// them needs Guid.Parse or ToString.
        /// </summary>
        public string uid { get; set; }
        public DateTime? create_date { get; set; }
        public string sproc { get; set; }
        public string target_table { get; set; }
        public string result { get; set; }
    }
}
