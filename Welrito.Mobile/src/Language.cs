/*
 * Collects the text shown on each survey screen as constants grouped by view name, plus two font
 * sizes for labels. The screens run from a welcome view with company and respondent questions,
 * through process and activity rating views, to price questions and a closing view. Constants are
 * copied into every place that uses them at compile time, so changing a value requires rebuilding
 * every assembly that uses it.
 */
using Xamarin.Forms;

namespace Welrito.Mobile
{
    public class Language
    {
        /// <summary>
        /// Welcome screen texts: title, continue button, intro paragraph, the messages shown when
        /// no age is entered or no data can be fetched, and labels for gender, age and branch.
        /// </summary>
        public const string MainViewTitle = "Willkommen";
        public const string MainViewBtnGo = "Continue";
        public const string MainViewLblWelcome = "Ich darf Sie recht herzlich zur Evaluierung des Risikoanalysesystems talmebex begrüßen. Talmebex ist ein Risikoanalyse- und Sicherheitsinformationssystem, das eine kontinuierliche Überprüfung und Analyse des gesamten IT-Systems – Website, E-Mailverkehr, Hardware, Software, Server, Netzwerk – im Unternehmen garantiert. Mein Name ist WELRITO und ich begleite Sie durch den Prozess zur Bewertung des Risikoanalysesystems talmebex. Ihre Meinung ist uns wichtig um eine ideale Lösung für Sie zu entwickeln!";
        public const string MainViewMsgInfo = "Information";
        public const string MainViewMsgInfoAge = "Tragen Sie bitte ein Alter ein!";
        public const string MainViewMsgInfoContent = "Es können keine Daten abgerufen werden";
        public const string MainViewGender = "Geschlecht";
        public const string MainViewGenderMen = "Männlich";
        public const string MainViewGenderWomen = "Weiblich";
        public const string MainViewAge = "Alter";
        public const string MainViewBranch = "Branche";

        /// <summary>
        /// Process details screen texts; its info message asks that all entries be filled in.
        /// </summary>
        public const string ProcessDetailsViewTitle = "Gourmet evaluation";
        public const string ProcessDetailsViewBtnGo = "Continue";
        public const string ProcessDetailsViewMsgInfo = "Information";
        public const string ProcessDetailsViewInfoContent = "All entries must be entered";

        /// <summary>
        /// Activity rating screen texts: confirm and have-not-tried buttons, satisfaction and price
        /// labels, and the message shown when values are missing.
        /// </summary>
        public const string ActivityDetailsViewBtnOK = "Confirm";
        public const string ActivityDetailsViewBtnNOK = "Have not tried";
        public const string ActivityDetailsViewLblSatisfaction = "Satisfaction";
        public const string ActivityDetailsViewLblPrice = "How many Euros is this worth to you?";
        public const string ActivityDetailsViewMsgInfo = "Information";
        public const string ActivityDetailsViewMsgInfoContent = "Please enter all values!";

        /// <summary>
        /// Closing questions: an open comment and five price questions in euros. They ask for a
        /// fair price and for the prices at which the system would be too expensive, too cheap,
        /// expensive but still acceptable, and cheap in the sense of a good offer.
        /// </summary>
        public const string FinishProcessViewTitle = "Abschluss";
        public const string FinishProcessViewBtnFinish = "Continue";
        public const string FinishProcessViewLblComment = "Was ist Ihnen noch wichtig bei einem Risikoanalysesystem? Bitte geben Sie hier ggf. ein weiteres Merkmal an.";
        public const string FinishProcessViewLblPrice = "Wenn Sie für das Risikoanalysesystem zahlen würden, wieviel wäre Ihnen dieses wert? [in Euro]";
        public const string FinishProcessViewLblPriceTooExpensive = "Welcher Preis für die talmebex Risikoanalyse-Software wäre zu teuer? Ab welchem Preis würden Sie definitiv nicht kaufen? [in Euro]";
        public const string FinishProcessViewLblPriceTooCheap = "Welcher Preis wäre zu billig? Ab welchem Preis würden Sie an der Qualität von talmebex zweifeln? [in Euro]";
        public const string FinishProcessViewLblPriceAffordable = "Welcher Preis wäre teuer, aber ein Kauf käme für Sie dennoch in Frage? [in Euro]";
        public const string FinishProcessViewLblPriceCheap = "Welcher Preis wäre günstig, im Sinne eines sehr guten, akzeptablen Angebotes für eine Risikoanalyse-Software? [in Euro]";

        /// <summary>
        /// Last screen texts: thanks, a request for an e-mail address to help develop the survey
        /// app, and a button to start again.
        /// </summary>
        public const string FinalViewTitle = "Ende";
        public const string FinalViewLblInfoText = "Wenn Sie uns bei der Entwicklung dieser Umfrage-APP unterstützen möchten, bitte ich Sie um die Angabe Ihrer Mail-Adresse. Ich wünsche Ihnen noch weiterhin viel Spaß bei der Veranstaltung!";
        public const string FinalViewLblInfoTitleText = "Vielen Dank für die Teilnahme!";
        public const string FinalViewBtnAgain = "Nochmal";

        /// <summary>
        /// Company size choices, banded by staff count: one person, 2-9, 10-49, 50-249 and more
        /// than 250.
        /// </summary>
        public const string MainViewLblCompanySize = "Bitte geben Sie uns zuerst Informationen zum Unternehmen in dem Sie beschäftigt sind:";
        public const string MainViewLblCompanySizeSingle = "Ein-Personen-Unternehmen";
        public const string MainViewLblCompanySizeTiny = "Kleinstunternehmen (2-9 Mitarbeiter)";
        public const string MainViewLblCompanySizeSmall = "Kleinunternehmen (10-49 Mitarbeiter)";
        public const string MainViewLblCompanySizeMedium = "Mittelunternehmen (50-249 Mitarbeiter)";
        public const string MainViewLblCompanySizeBig = "Großunternehmen (> 250 Mitarbeiter)";
        /// <summary>
        /// Roles the respondent may hold in the company, plus one option for none of them.
        /// </summary>
        public const string MainViewLblFunctionEnterprise = "Erfüllen Sie eine der hier angeführten Funktionen im Unternehmen:";
        public const string MainViewLblFunctionEnterpriseCEO = "Geschäftsführung";
        public const string MainViewLblFunctionEnterpriseCIO = "IT-Leiter/IT-Sicherheitsmanager";
        public const string MainViewLblFunctionEnterpriseCISO = "CISO/Informationssicherheits-Beauftragter";
        public const string MainViewLblFunctionEnterpriseDSB = "Datenschutzbeauftragter";
        public const string MainViewLblFunctionEnterpriseSYSADMIN = "System- oder Netzwerkadministrator";
        public const string MainViewLblFunctionEnterpriseNWADMIN = "Netzwerkadministrator";
        public const string MainViewLblFunctionEnterprisePROM = "Projektmanager";
        public const string MainViewLblFunctionEnterpriseRISKMAN = "Risikomanager";
        public const string MainViewLblFunctionEnterpriseNONE = "Nein, keine der angeführten Funktionen";
        public const string MainViewLblFunctionEnterprisePRODM = "Produktmanager";
        /// <summary>
        /// Questions about existing risk-analysis software, cyber insurance, ISO 27001 and
        /// outsourced IT security, answered with the three options below: yes, no and don't know.
        /// </summary>
        public const string MainViewLblRiskAnalysis = "Wird bereits eine umfassende Risikoanalysesoftware zum Schutz vor Cyberangriffen im Unternehmen verwendet? (z.B. LogRythm, FireEye, RadarServices, AlienVault)";
        public const string MainViewLblCyberAttacks = "Ist das Unternehmen gegen Cyberangriffe versichert? (z.B. Versicherung gegen Verlust und Diebstahl von Daten, Datenschutzverletzung, Netzwerksicherheitshaftplicht, etc.)";
        public const string MainViewLblISO = "Ist im Unternehmen das Informationssicherheitsmanagementsystem ISO 27001 implementiert?";
        public const string MainViewLblExternalServ = "Sind Teile des Netzwerkes, Computersystems oder Informationssicherheitsmaßnahmen im Unternehmen an externe Dienstleister vergeben?";
        public const string MainViewYes = "Ja";
        public const string MainViewNo = "Nein";
        public const string MainViewDontKnow = "Weiß nicht";

        /// <summary>
        /// Unlike the constants, these static fields are computed at run time when the class is
        /// first initialized, and reading a constant does not trigger that. Device.GetNamedSize
        /// needs Xamarin.Forms to be running by then.
        /// </summary>
        public static double CommonFontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium, typeof(Label));
        /// <summary>
        /// Computed the same way, with the Large named size.
        /// </summary>
        public static double BigFontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Large, typeof(Label));
    }
}
