/*
 * Holds the fixed caption translations for the color dialog. Each entry pairs an English caption
 * with its text in eight other languages, and GetDlgResource finds an entry by its English text,
 * then picks the property for the language mode.
 */
using System.Collections.Generic;

namespace SolbeRex.Model
{
    /// <summary>
    /// A property left unset stays null, and GetDlgResource returns that null for its language
    /// instead of the English text.
    /// </summary>
    internal class DialogResourceItem
    {
        public string English { get; set; }

        public string Italian { get; set; }

        public string Spanish { get; set; }

        public string Hungarian { get; set; }

        public string German { get; set; }

        public string Czech { get; set; }

        public string Polish { get; set; }

        public string Korean { get; set; }

        public string French { get; set; }

    }

    internal static class DialogResources
    {
        /// <summary>
        /// Lookup uses exact, case-sensitive matches on English and takes the first match, so a
        /// duplicate English key is never reached and a caption spelled differently falls back to
        /// English. A new caption needs an entry with all nine properties set.
        /// </summary>
        public static List<DialogResourceItem> dialogResourceItems = new List<DialogResourceItem>
        {
            new DialogResourceItem
            {
				Hungarian = "Színtáblák",
				Italian = "Tabelle Colore",
				Spanish = "Tablas de colores",
				English = "Colour tables",
				German = "Farbtabellen",
				Czech ="Palety barev",				
				Polish ="Palety kolorów",
				Korean ="색상표",
				French ="Tables de couleurs"
			},
			new DialogResourceItem
			{
				Hungarian ="Referencia",
				Italian ="Riferimento",
				Spanish ="Referencia",
				English ="Reference",
				German ="Vorschau",
				Czech ="Reference",
				Polish ="Referencyjny",
				Korean ="참조",
				French ="Référence"
			},
			new DialogResourceItem
			{
				Hungarian ="Régi",
				Italian ="Vecchio",
				Spanish ="Viejo",
				English ="Old",
				German ="Alt",
				Czech ="Původní",
				Polish ="Stary",
				Korean ="오래된",
				French ="Ancien"
			},
			new DialogResourceItem
			{
				Hungarian ="Új",
				Italian="Nuovo",
				Spanish ="Nuevo",
				English ="New",
				German ="Neu",
				Czech ="Nová",
				Polish ="Nowy",
				Korean ="새로운",
				French ="Nouveau"
			},
			new DialogResourceItem
			{
				Hungarian ="Komponensek",
				Italian ="Componente",
				Spanish ="Componente",
				English ="Components",
				German ="Farbkanäle",
				Czech ="Prvky",
				Polish ="Komponenty",
				Korean ="구성요소",
				French ="Composants"
			},
			new DialogResourceItem
			{
				Hungarian ="Név",
				Italian ="Nome",
				Spanish ="Nombre",
				English ="Name",
				German ="Name",
				Czech ="Název",
				Polish ="Nazwa",
				Korean ="이름",
				French ="Nom"
			},
			new DialogResourceItem
			{
				Hungarian ="Mégse",
				Italian ="Annulla",
				Spanish ="Cancelar",
				English ="Cancel",
				German ="Abbrechen",
				Czech ="Storno",
				Polish ="Anuluj",
				Korean ="취소",
				French ="Annuler"
			},
			new DialogResourceItem
			{
				Hungarian ="Fólia",
				Italian ="Layer",
				Spanish ="Capa",
				English ="Layer",
				German ="Folie",
				Czech ="Hladina",
				Polish ="Warstwa",
				Korean ="레이어",
				French ="DuCalque"
			}
		};


    }
}
