/*
 * Keeps, for one competition and one phase, sixteen lists of player records, one per statistic
 * category. Each list holds the records that share the highest value seen so far in its category.
 * UpdateUnRecord offers a single record to the list chosen by its TypeRecord, and MergerLesRecords
 * folds another instance's lists in under the same keep-the-highest, keep-the-ties rule.
 * GetRecordsFromType and the properties hand out the live lists themselves. The constructor
 * creates every list, so the other members can use them without null checks.
 */
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques {
	public class RecordsCompetition {
		/// <summary>
		/// Identifiers given to the constructor; they appear in ToString and through the properties
		/// but play no part in choosing or comparing records.
		/// </summary>
		protected int _idCompetition;
		protected int _idPhase;
		/// <summary>
		/// One list per record category. Updates go only through UpdateUnRecord and
		/// MergerLesRecords, so every entry in a list has the same Valeur, and element 0 stands for
		/// the whole list when values are compared.
		/// </summary>
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_TEMPS_JEU;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_POINTS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBONDS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBOND_DEFENSIF;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_REBOND_OFFENSIF;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_PASSES_DECISIVES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_INTERCEPTIONS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_CONTRES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_TIRS_REUSSIS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_TIRS_TENTES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_3PTS_REUSSIS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_3PTS_TENTES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_LF_REUSSIS;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_LF_TENTES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_BALLES_PERDUES;
		protected List<StatistiquesRecordJoueur> TYPE_RECORD_EVALUATION;

		/// <summary>
		/// Creates all sixteen lists empty. After this no list field is null, and the reference
		/// stored here is the one every later method and property returns.
		/// </summary>
		public RecordsCompetition(int idCompetition, int id_phase) {
			_idCompetition = idCompetition;
			_idPhase = id_phase;

			TYPE_RECORD_3PTS_REUSSIS = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_3PTS_TENTES = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_BALLES_PERDUES = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_CONTRES = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_EVALUATION = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_INTERCEPTIONS = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_LF_REUSSIS = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_LF_TENTES = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_PASSES_DECISIVES = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_POINTS = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_REBOND_DEFENSIF = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_REBOND_OFFENSIF = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_REBONDS = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_TEMPS_JEU = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_TIRS_REUSSIS = new List<StatistiquesRecordJoueur>();
			TYPE_RECORD_TIRS_TENTES = new List<StatistiquesRecordJoueur>();
		}

		/// <summary>
		/// Example: competition 7 and phase 2 give "7, phase :2".
		/// </summary>
		public override string ToString() {
			return _idCompetition.ToString() + ", phase :" + _idPhase.ToString();
		}

		/// <summary>
		/// Maps a category code to its list, using the same constants UpdateUnRecord switches on. A
		/// record added under code T is therefore visible through GetRecordsFromType(T).
		/// </summary>
		public List<StatistiquesRecordJoueur> GetRecordsFromType(byte type_record) {
			// The caller gets the list itself, not a copy, so anything added to or removed from it
			// changes this instance.
			switch(type_record) {
				case StatistiquesRecordJoueur.TYPE_RECORD_TEMPS_DE_JEU: return TYPE_RECORD_TEMPS_JEU;
				case StatistiquesRecordJoueur.TYPE_RECORD_POINTS: return TYPE_RECORD_POINTS;
				case StatistiquesRecordJoueur.TYPE_RECORD_REBONDS: return TYPE_RECORD_REBONDS;
				case StatistiquesRecordJoueur.TYPE_RECORD_REBONDS_DEFENSIFS: return TYPE_RECORD_REBOND_DEFENSIF;
				case StatistiquesRecordJoueur.TYPE_RECORD_REBONDS_OFFENSIFS: return TYPE_RECORD_REBOND_OFFENSIF;
				case StatistiquesRecordJoueur.TYPE_RECORD_PASSES_DECISIVES: return TYPE_RECORD_PASSES_DECISIVES;
				case StatistiquesRecordJoueur.TYPE_RECORD_INTERCEPTIONS: return TYPE_RECORD_INTERCEPTIONS;
				case StatistiquesRecordJoueur.TYPE_RECORD_CONTRES: return TYPE_RECORD_CONTRES;
				case StatistiquesRecordJoueur.TYPE_RECORD_TIRS_REUSSIS: return TYPE_RECORD_TIRS_REUSSIS;
				case StatistiquesRecordJoueur.TYPE_RECORD_TIRS_TENTES: return TYPE_RECORD_TIRS_TENTES;
				case StatistiquesRecordJoueur.TYPE_RECORD_3PTS_REUSSIS: return TYPE_RECORD_3PTS_REUSSIS;
				case StatistiquesRecordJoueur.TYPE_RECORD_3PTS_TENTES: return TYPE_RECORD_3PTS_TENTES;
				case StatistiquesRecordJoueur.TYPE_RECORD_LF_REUSSIS: return TYPE_RECORD_LF_REUSSIS;
				case StatistiquesRecordJoueur.TYPE_RECORD_LF_TENTES: return TYPE_RECORD_LF_TENTES;
				case StatistiquesRecordJoueur.TYPE_RECORD_BALLES_PERDUES: return TYPE_RECORD_BALLES_PERDUES;
				case StatistiquesRecordJoueur.TYPE_RECORD_EVALUATION: return TYPE_RECORD_EVALUATION;
			}
			// A code that matches none of the sixteen constants gives null, so callers passing
			// codes from outside must check the result.
			return null;
		}

		/// <summary>
		/// Offers one record to the list for its category; the fromBdd argument is not read. A null
		/// record throws NullReferenceException when TypeRecord is read. A TypeRecord that matches
		/// no case hits no branch, so the record is silently dropped.
		/// </summary>
		public void UpdateUnRecord(StatistiquesRecordJoueur record, bool fromBdd = false) {
			// Every case applies the same two-step rule to its own list: accept the record if the
			// list is empty or its value is at least the current best, then clear the list first
			// if it is strictly higher.
			switch(record.TypeRecord) {
				// Worked example: the list holds [A:12]. B with 12 is a tie, 12<=12 passes and
				// 12<12 fails, giving [A,B]. C with 15 passes both tests, so the list is cleared,
				// giving [C]. D with 10 fails 15<=10 and is ignored.
				case StatistiquesRecordJoueur.TYPE_RECORD_3PTS_REUSSIS:
					if(TYPE_RECORD_3PTS_REUSSIS.Count==0 || TYPE_RECORD_3PTS_REUSSIS[0].Valeur<=record.Valeur) {
						// The strict < matters. With <= a tie would also clear the list, and only
						// the latest of several equal performances would be kept.
						if(TYPE_RECORD_3PTS_REUSSIS.Count>0 && TYPE_RECORD_3PTS_REUSSIS[0].Valeur<record.Valeur)
							TYPE_RECORD_3PTS_REUSSIS.Clear();
						// The record object itself is stored, not a copy. Changing its Valeur
						// later would break the shared-value rule for this list.
						TYPE_RECORD_3PTS_REUSSIS.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_3PTS_TENTES:
					if(TYPE_RECORD_3PTS_TENTES.Count==0 || TYPE_RECORD_3PTS_TENTES[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_3PTS_TENTES.Count > 0 && TYPE_RECORD_3PTS_TENTES[0].Valeur < record.Valeur)
							TYPE_RECORD_3PTS_TENTES.Clear();
						TYPE_RECORD_3PTS_TENTES.Add(record);
					}
				break;
				// Turnovers follow the same rule as every other category here: the highest count
				// is the one kept.
				case StatistiquesRecordJoueur.TYPE_RECORD_BALLES_PERDUES:
					if(TYPE_RECORD_BALLES_PERDUES.Count==0 || TYPE_RECORD_BALLES_PERDUES[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_BALLES_PERDUES.Count>0 && TYPE_RECORD_BALLES_PERDUES[0].Valeur<record.Valeur)
							TYPE_RECORD_BALLES_PERDUES.Clear();
						TYPE_RECORD_BALLES_PERDUES.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_CONTRES:
					if(TYPE_RECORD_CONTRES.Count==0 || TYPE_RECORD_CONTRES[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_CONTRES.Count>0 && TYPE_RECORD_CONTRES[0].Valeur<record.Valeur)
							TYPE_RECORD_CONTRES.Clear();
						TYPE_RECORD_CONTRES.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_INTERCEPTIONS:
					if(TYPE_RECORD_INTERCEPTIONS.Count==0 || TYPE_RECORD_INTERCEPTIONS[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_INTERCEPTIONS.Count>0 && TYPE_RECORD_INTERCEPTIONS[0].Valeur<record.Valeur)
							TYPE_RECORD_INTERCEPTIONS.Clear();
						TYPE_RECORD_INTERCEPTIONS.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_LF_REUSSIS:
					if(TYPE_RECORD_LF_REUSSIS.Count==0 || TYPE_RECORD_LF_REUSSIS[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_LF_REUSSIS.Count>0 && TYPE_RECORD_LF_REUSSIS[0].Valeur<record.Valeur)
							TYPE_RECORD_LF_REUSSIS.Clear();
						TYPE_RECORD_LF_REUSSIS.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_LF_TENTES:
					if(TYPE_RECORD_LF_TENTES==null || TYPE_RECORD_LF_TENTES.Count==0 || TYPE_RECORD_LF_TENTES[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_LF_TENTES.Count>0 && TYPE_RECORD_LF_TENTES[0].Valeur<record.Valeur)
							TYPE_RECORD_LF_TENTES.Clear();
						TYPE_RECORD_LF_TENTES.Add(record);
					}
				break;
				// Playing time is compared through Valeur with the same < and <= tests as the
				// counting categories.
				case StatistiquesRecordJoueur.TYPE_RECORD_TEMPS_DE_JEU:
					if(TYPE_RECORD_TEMPS_JEU.Count==0 || TYPE_RECORD_TEMPS_JEU[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_TEMPS_JEU.Count>0 && TYPE_RECORD_TEMPS_JEU[0].Valeur<record.Valeur)
							TYPE_RECORD_TEMPS_JEU.Clear();
						TYPE_RECORD_TEMPS_JEU.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_PASSES_DECISIVES:
					if(TYPE_RECORD_PASSES_DECISIVES.Count==0 || TYPE_RECORD_PASSES_DECISIVES[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_PASSES_DECISIVES.Count>0 && TYPE_RECORD_PASSES_DECISIVES[0].Valeur<record.Valeur)
							TYPE_RECORD_PASSES_DECISIVES.Clear();
						TYPE_RECORD_PASSES_DECISIVES.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_POINTS:
					if(TYPE_RECORD_POINTS==null || TYPE_RECORD_POINTS.Count==0 || TYPE_RECORD_POINTS[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_POINTS.Count>0 && TYPE_RECORD_POINTS[0].Valeur<record.Valeur)
							TYPE_RECORD_POINTS.Clear();
						TYPE_RECORD_POINTS.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_REBONDS_DEFENSIFS:
					if(TYPE_RECORD_REBOND_DEFENSIF.Count==0 || TYPE_RECORD_REBOND_DEFENSIF[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_REBOND_DEFENSIF.Count>0 && TYPE_RECORD_REBOND_DEFENSIF[0].Valeur<record.Valeur)
							TYPE_RECORD_REBOND_DEFENSIF.Clear();
						TYPE_RECORD_REBOND_DEFENSIF.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_REBONDS_OFFENSIFS:
					if(TYPE_RECORD_REBOND_OFFENSIF.Count==0 || TYPE_RECORD_REBOND_OFFENSIF[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_REBOND_OFFENSIF.Count>0 && TYPE_RECORD_REBOND_OFFENSIF[0].Valeur<record.Valeur)
							TYPE_RECORD_REBOND_OFFENSIF.Clear();
						TYPE_RECORD_REBOND_OFFENSIF.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_TIRS_REUSSIS:
					if(TYPE_RECORD_TIRS_REUSSIS.Count==0 || TYPE_RECORD_TIRS_REUSSIS[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_TIRS_REUSSIS.Count>0 && TYPE_RECORD_TIRS_REUSSIS[0].Valeur<record.Valeur)
							TYPE_RECORD_TIRS_REUSSIS.Clear();
						TYPE_RECORD_TIRS_REUSSIS.Add(record);
					}
				break;
				case StatistiquesRecordJoueur.TYPE_RECORD_TIRS_TENTES:
					if(TYPE_RECORD_TIRS_TENTES.Count==0 || TYPE_RECORD_TIRS_TENTES[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_TIRS_TENTES.Count>0 && TYPE_RECORD_TIRS_TENTES[0].Valeur<record.Valeur)
							TYPE_RECORD_TIRS_TENTES.Clear();
						TYPE_RECORD_TIRS_TENTES.Add(record);
					}
				break;
				// The total-rebounds list is separate from the defensive and offensive lists. A
				// record changes only the list its own TypeRecord selects, so the three are never
				// derived from one another.
				case StatistiquesRecordJoueur.TYPE_RECORD_REBONDS:
					if(TYPE_RECORD_REBONDS.Count==0 || TYPE_RECORD_REBONDS[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_REBONDS.Count>0 && TYPE_RECORD_REBONDS[0].Valeur<record.Valeur)
							TYPE_RECORD_REBONDS.Clear();
						TYPE_RECORD_REBONDS.Add(record);
					}
				break;
				// Evaluation is the last case. Adding a new category means a new field, a
				// constructor line, a case here, a case in GetRecordsFromType and a block in
				// MergerLesRecords.
				case StatistiquesRecordJoueur.TYPE_RECORD_EVALUATION:
					if(TYPE_RECORD_EVALUATION.Count==0 || TYPE_RECORD_EVALUATION[0].Valeur<=record.Valeur) {
						if(TYPE_RECORD_EVALUATION.Count>0 && TYPE_RECORD_EVALUATION[0].Valeur<record.Valeur)
							TYPE_RECORD_EVALUATION.Clear();
						TYPE_RECORD_EVALUATION.Add(record);
					}
				break;
			}
		}

		/// <summary>
		/// Combines another instance's records into this one, category by category; fromBdd is not
		/// read and the other instance is not modified. The competition and phase identifiers of
		/// the two instances are neither compared nor copied.
		/// </summary>
		public void MergerLesRecords(RecordsCompetition record, bool fromBdd = false) {
			// Each block below runs independently. If one throws, the catch ends the method, so
			// blocks already run stay merged and later ones are skipped.
			try {
				// Only first elements are compared, relying on every entry in each list sharing
				// one value. The other list must be non-empty, and this list must be empty or have
				// a value no higher than the other's.
				if(record.TYPE_RECORD_3PTS_REUSSIS.Count>0 && (TYPE_RECORD_3PTS_REUSSIS.Count==0 || TYPE_RECORD_3PTS_REUSSIS[0].Valeur<=record.TYPE_RECORD_3PTS_REUSSIS[0].Valeur)) {
					// Worked example: this list [A:20]. Other [B:20, C:20] ties and gives [A,B,C].
					// Other [D:25] clears, giving [D]. Other [E:18] fails the first test and
					// leaves [A].
					if(TYPE_RECORD_3PTS_REUSSIS.Count>0 && TYPE_RECORD_3PTS_REUSSIS[0].Valeur<record.TYPE_RECORD_3PTS_REUSSIS[0].Valeur)
						TYPE_RECORD_3PTS_REUSSIS.Clear();
					// AddRange copies the other list's element references, so both instances then
					// point at the same StatistiquesRecordJoueur objects.
					TYPE_RECORD_3PTS_REUSSIS.AddRange(record.TYPE_RECORD_3PTS_REUSSIS);
				}
				if(record.TYPE_RECORD_3PTS_TENTES.Count>0 && (TYPE_RECORD_3PTS_TENTES.Count==0 || TYPE_RECORD_3PTS_TENTES[0].Valeur<=record.TYPE_RECORD_3PTS_TENTES[0].Valeur)) {
					if(TYPE_RECORD_3PTS_TENTES.Count>0 && TYPE_RECORD_3PTS_TENTES[0].Valeur<record.TYPE_RECORD_3PTS_TENTES[0].Valeur)
						TYPE_RECORD_3PTS_TENTES.Clear();
					TYPE_RECORD_3PTS_TENTES.AddRange(record.TYPE_RECORD_3PTS_TENTES);
				}
				if(record.TYPE_RECORD_BALLES_PERDUES.Count>0 && (TYPE_RECORD_BALLES_PERDUES.Count==0 || TYPE_RECORD_BALLES_PERDUES[0].Valeur<=record.TYPE_RECORD_BALLES_PERDUES[0].Valeur)) {
					if(TYPE_RECORD_BALLES_PERDUES.Count>0 && TYPE_RECORD_BALLES_PERDUES[0].Valeur<record.TYPE_RECORD_BALLES_PERDUES[0].Valeur)
						TYPE_RECORD_BALLES_PERDUES.Clear();
					TYPE_RECORD_BALLES_PERDUES.AddRange(record.TYPE_RECORD_BALLES_PERDUES);
				}
				if(record.TYPE_RECORD_CONTRES.Count>0 && (TYPE_RECORD_CONTRES.Count==0 || TYPE_RECORD_CONTRES[0].Valeur<=record.TYPE_RECORD_CONTRES[0].Valeur)) {
					if(TYPE_RECORD_CONTRES.Count>0 && TYPE_RECORD_CONTRES[0].Valeur<record.TYPE_RECORD_CONTRES[0].Valeur)
						TYPE_RECORD_CONTRES.Clear();
					TYPE_RECORD_CONTRES.AddRange(record.TYPE_RECORD_CONTRES);
				}
				if(record.TYPE_RECORD_INTERCEPTIONS.Count>0 && (TYPE_RECORD_INTERCEPTIONS.Count==0 || TYPE_RECORD_INTERCEPTIONS[0].Valeur<=record.TYPE_RECORD_INTERCEPTIONS[0].Valeur)) {
					if(TYPE_RECORD_INTERCEPTIONS.Count>0 && TYPE_RECORD_INTERCEPTIONS[0].Valeur<record.TYPE_RECORD_INTERCEPTIONS[0].Valeur)
						TYPE_RECORD_INTERCEPTIONS.Clear();
					TYPE_RECORD_INTERCEPTIONS.AddRange(record.TYPE_RECORD_INTERCEPTIONS);
				}
				// Free-throw lists follow the same pattern as the other blocks; every block works
				// only on its own category.
				if(record.TYPE_RECORD_LF_REUSSIS.Count > 0 && (TYPE_RECORD_LF_REUSSIS.Count == 0 || TYPE_RECORD_LF_REUSSIS[0].Valeur <= record.TYPE_RECORD_LF_REUSSIS[0].Valeur)) {
					if(TYPE_RECORD_LF_REUSSIS.Count > 0 && TYPE_RECORD_LF_REUSSIS[0].Valeur < record.TYPE_RECORD_LF_REUSSIS[0].Valeur)
						TYPE_RECORD_LF_REUSSIS.Clear();
					TYPE_RECORD_LF_REUSSIS.AddRange(record.TYPE_RECORD_LF_REUSSIS);
				}
				if(record.TYPE_RECORD_LF_TENTES.Count > 0 && (TYPE_RECORD_LF_TENTES.Count == 0 || TYPE_RECORD_LF_TENTES[0].Valeur <= record.TYPE_RECORD_LF_TENTES[0].Valeur)) {
					if(TYPE_RECORD_LF_TENTES.Count > 0 && TYPE_RECORD_LF_TENTES[0].Valeur < record.TYPE_RECORD_LF_TENTES[0].Valeur)
						TYPE_RECORD_LF_TENTES.Clear();
					TYPE_RECORD_LF_TENTES.AddRange(record.TYPE_RECORD_LF_TENTES);
				}
				if(record.TYPE_RECORD_TEMPS_JEU.Count>0 && (TYPE_RECORD_TEMPS_JEU.Count==0 || TYPE_RECORD_TEMPS_JEU[0].Valeur<=record.TYPE_RECORD_TEMPS_JEU[0].Valeur)) {
					if(TYPE_RECORD_TEMPS_JEU.Count>0 && TYPE_RECORD_TEMPS_JEU[0].Valeur<record.TYPE_RECORD_TEMPS_JEU[0].Valeur)
						TYPE_RECORD_TEMPS_JEU.Clear();
					TYPE_RECORD_TEMPS_JEU.AddRange(record.TYPE_RECORD_TEMPS_JEU);
				}
				if(record.TYPE_RECORD_PASSES_DECISIVES.Count>0 && (TYPE_RECORD_PASSES_DECISIVES.Count==0 || TYPE_RECORD_PASSES_DECISIVES[0].Valeur<=record.TYPE_RECORD_PASSES_DECISIVES[0].Valeur)) {
					if(TYPE_RECORD_PASSES_DECISIVES.Count>0 && TYPE_RECORD_PASSES_DECISIVES[0].Valeur<record.TYPE_RECORD_PASSES_DECISIVES[0].Valeur)
						TYPE_RECORD_PASSES_DECISIVES.Clear();
					TYPE_RECORD_PASSES_DECISIVES.AddRange(record.TYPE_RECORD_PASSES_DECISIVES);
				}
				if(record.TYPE_RECORD_POINTS.Count>0 && (TYPE_RECORD_POINTS.Count==0 || TYPE_RECORD_POINTS[0].Valeur<=record.TYPE_RECORD_POINTS[0].Valeur)) {
					if(TYPE_RECORD_POINTS.Count>0 && TYPE_RECORD_POINTS[0].Valeur<record.TYPE_RECORD_POINTS[0].Valeur)
						TYPE_RECORD_POINTS.Clear();
					TYPE_RECORD_POINTS.AddRange(record.TYPE_RECORD_POINTS);
				}
				if(record.TYPE_RECORD_REBOND_DEFENSIF.Count>0 && (TYPE_RECORD_REBOND_DEFENSIF.Count==0 || TYPE_RECORD_REBOND_DEFENSIF[0].Valeur<=record.TYPE_RECORD_REBOND_DEFENSIF[0].Valeur)) {
					if(TYPE_RECORD_REBOND_DEFENSIF.Count>0 && TYPE_RECORD_REBOND_DEFENSIF[0].Valeur<record.TYPE_RECORD_REBOND_DEFENSIF[0].Valeur)
						TYPE_RECORD_REBOND_DEFENSIF.Clear();
					TYPE_RECORD_REBOND_DEFENSIF.AddRange(record.TYPE_RECORD_REBOND_DEFENSIF);
				}
				if(record.TYPE_RECORD_REBOND_OFFENSIF.Count>0 && (TYPE_RECORD_REBOND_OFFENSIF.Count==0 || TYPE_RECORD_REBOND_OFFENSIF[0].Valeur<=record.TYPE_RECORD_REBOND_OFFENSIF[0].Valeur)) {
					if(TYPE_RECORD_REBOND_OFFENSIF.Count>0 && TYPE_RECORD_REBOND_OFFENSIF[0].Valeur<record.TYPE_RECORD_REBOND_OFFENSIF[0].Valeur)
						TYPE_RECORD_REBOND_OFFENSIF.Clear();
					TYPE_RECORD_REBOND_OFFENSIF.AddRange(record.TYPE_RECORD_REBOND_OFFENSIF);
				}
				if(record.TYPE_RECORD_TIRS_REUSSIS.Count>0 && (TYPE_RECORD_TIRS_REUSSIS.Count==0 || TYPE_RECORD_TIRS_REUSSIS[0].Valeur<=record.TYPE_RECORD_TIRS_REUSSIS[0].Valeur)) {
					if(TYPE_RECORD_TIRS_REUSSIS.Count>0 && TYPE_RECORD_TIRS_REUSSIS[0].Valeur<record.TYPE_RECORD_TIRS_REUSSIS[0].Valeur)
						TYPE_RECORD_TIRS_REUSSIS.Clear();
					TYPE_RECORD_TIRS_REUSSIS.AddRange(record.TYPE_RECORD_TIRS_REUSSIS);
				}
				if(record.TYPE_RECORD_TIRS_TENTES.Count>0 && (TYPE_RECORD_TIRS_TENTES.Count==0 || TYPE_RECORD_TIRS_TENTES[0].Valeur<=record.TYPE_RECORD_TIRS_TENTES[0].Valeur)) {
					if(TYPE_RECORD_TIRS_TENTES.Count>0 && TYPE_RECORD_TIRS_TENTES[0].Valeur<record.TYPE_RECORD_TIRS_TENTES[0].Valeur)
						TYPE_RECORD_TIRS_TENTES.Clear();
					TYPE_RECORD_TIRS_TENTES.AddRange(record.TYPE_RECORD_TIRS_TENTES);
				}
				// Total rebounds are merged on their own values, independent of the defensive and
				// offensive blocks above.
				if(record.TYPE_RECORD_REBONDS.Count>0 && (TYPE_RECORD_REBONDS.Count==0 || TYPE_RECORD_REBONDS[0].Valeur<=record.TYPE_RECORD_REBONDS[0].Valeur)) {
					if(TYPE_RECORD_REBONDS.Count>0 && TYPE_RECORD_REBONDS[0].Valeur<record.TYPE_RECORD_REBONDS[0].Valeur)
						TYPE_RECORD_REBONDS.Clear();
					TYPE_RECORD_REBONDS.AddRange(record.TYPE_RECORD_REBONDS);
				}
				// Evaluation is the last block. Anything thrown before this point, such as a null
				// argument failing on its first list, skips every remaining block.
				if(record.TYPE_RECORD_EVALUATION.Count>0 && (TYPE_RECORD_EVALUATION.Count==0 || TYPE_RECORD_EVALUATION[0].Valeur<=record.TYPE_RECORD_EVALUATION[0].Valeur)) {
					if(TYPE_RECORD_EVALUATION.Count>0 && TYPE_RECORD_EVALUATION[0].Valeur<record.TYPE_RECORD_EVALUATION[0].Valeur)
						TYPE_RECORD_EVALUATION.Clear();
					TYPE_RECORD_EVALUATION.AddRange(record.TYPE_RECORD_EVALUATION);
				}
			}
			catch(Exception e) {
				// Any exception from the blocks is passed to Monitoring.Exception with a context
				// string starting with this object's runtime type, and is not rethrown, so callers
				// get no sign of a partial merge.
				Monitoring.Exception(e, this.GetType()+" > "+MethodInfoHelper.GetCurrentMethod("MergerLesRecords"));
			}
		}

		#region Accesseurs
		/// <summary>
		/// Setting either identifier changes only what ToString and these getters report; the
		/// record lists are left as they are.
		/// </summary>
		public int IdCompetition { get { return _idCompetition; } set { _idCompetition = value; } }
		public int IdPhase { get { return _idPhase; } set { _idPhase = value; } }
		/// <summary>
		/// These getters return the live lists and there are no setters, so the list references
		/// never change after construction. Adding to or removing from a list through them bypasses
		/// the highest-value rule that UpdateUnRecord and MergerLesRecords rely on.
		/// </summary>
		public List<StatistiquesRecordJoueur> RecordTempsDeJeu { get { return TYPE_RECORD_TEMPS_JEU; } }
		public List<StatistiquesRecordJoueur> RecordPoints { get { return TYPE_RECORD_POINTS; } }
		/// <summary>
		/// Returns the total-rebounds list, which is kept apart from the defensive and offensive
		/// lists returned just below.
		/// </summary>
		public List<StatistiquesRecordJoueur> RecordRebonds { get { return TYPE_RECORD_REBONDS; } }
		public List<StatistiquesRecordJoueur> RecordRebondsDefensifs { get { return TYPE_RECORD_REBOND_DEFENSIF; } }
		public List<StatistiquesRecordJoueur> RecordRebondsOffensifs { get { return TYPE_RECORD_REBOND_OFFENSIF; } }
		public List<StatistiquesRecordJoueur> RecordPassesDecisives { get { return TYPE_RECORD_PASSES_DECISIVES; } }
		public List<StatistiquesRecordJoueur> RecordInterceptions { get { return TYPE_RECORD_INTERCEPTIONS; } }
		public List<StatistiquesRecordJoueur> RecordContres { get { return TYPE_RECORD_CONTRES; } }
		public List<StatistiquesRecordJoueur> RecordTirsReussis { get { return TYPE_RECORD_TIRS_REUSSIS; } }
		public List<StatistiquesRecordJoueur> RecordTirsTentes { get { return TYPE_RECORD_TIRS_TENTES; } }
		public List<StatistiquesRecordJoueur> Record3ptsReussis { get { return TYPE_RECORD_3PTS_REUSSIS; } }
		public List<StatistiquesRecordJoueur> Record3ptsTentes { get { return TYPE_RECORD_3PTS_TENTES; } }
		public List<StatistiquesRecordJoueur> RecordLfReussis { get { return TYPE_RECORD_LF_REUSSIS; } }
		public List<StatistiquesRecordJoueur> RecordLfTentes { get { return TYPE_RECORD_LF_TENTES; } }
		public List<StatistiquesRecordJoueur> RecordBallesPerdues { get { return TYPE_RECORD_BALLES_PERDUES; } }
		/// <summary>
		/// Returns the evaluation list, the same reference GetRecordsFromType gives for the
		/// evaluation code.
		/// </summary>
		public List<StatistiquesRecordJoueur> RecordEvaluation { get { return TYPE_RECORD_EVALUATION; } }
		#endregion
	}
}
