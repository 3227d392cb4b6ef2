/*
 * Static data-access helpers that read countries, country and region border points, and island
 * display rows from SQLite tables, and that insert regions and region border points. Methods whose
 * names end in DansLaBDDInitiale open their own connection to "BM_database" through
 * Connexion_Bdd.Provisoire and close it afterwards. The others borrow the shared connection from
 * Connexion_Bdd.getCurrentSQLiteConnection and reset it only when Item2 is true. The three border
 * queries fall back to display type 0 when the requested type has no rows. Every public method
 * except RechercherTousLesPays(SQLiteConnection, bool, bool) catches exceptions, reports them to
 * Monitoring and returns an empty, partial or null result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Geographie;

namespace LibDAO.Geographie
{
	/// <summary>
	/// Stateless holder of static query and insert methods; the only member data is the class-name
	/// constant used as a prefix in error-log messages.
	/// </summary>
	public class Pays_DAO
	{
		#region Constante
			
		/// <summary>
		/// Nom de la classe
		/// </summary>
		private const string nomClasse = "Pays_DAO";
			
		#endregion
		
		#region Methode(s)
		
		/// <summary>
		/// Returns the Pays built from the DYN_pays row with this id, or null when no row matches
		/// or an error is caught; the third constructor argument is fixed to true here.
		/// </summary>
		public static Pays RechercherPaysParIdDansLaBDDInitiale(int id_pays)
		{
			Pays pays = null;
			try
			{
				// Opens a provisional connection to "BM_database" that this method owns and closes
				// after reading, independent of the shared current connection.
				SQLiteConnection conn = Connexion_Bdd.Provisoire("BM_database");
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_pays WHERE id=@id", conn))
				{
					command.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id_pays });
					using (SQLiteDataReader dr = command.ExecuteReader())
					{
						// Each matching row replaces the previous object, so if several rows
						// matched, the last one read would be returned.
						while (dr.Read())
						{
							pays = new Pays(dr, conn, true);
						}
						dr.Close();
					}
				}
				conn.Close();
			}
			catch (Exception e)
			{
				// Builds the "Pays_DAO > method" label for the log entry; the other methods use
				// the nomClasse constant for the same prefix.
				String nomMethode = "Pays_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherPaysParIdDansLaBDDInitiale)).ToString();
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomMethode);
			}


			return pays;
		}


		/// <summary>
		/// Wraps the connection-taking overload with a provisional "BM_database" connection;
		/// because that overload does not catch, any failure from it lands here and yields a new
		/// empty list.
		/// </summary>
		public static List<Pays> RechercherTousLesPaysDansLaBDDInitiale(bool seulementNationalite, bool loadBorders)
		{
			try
			{
				SQLiteConnection conn = Connexion_Bdd.Provisoire("BM_database");

				List<Pays> list = RechercherTousLesPays(conn, seulementNationalite, loadBorders);

				conn.Close();

				return list;
			}
			catch (Exception e)
			{
				String nomMethode = "Pays_DAO > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherTousLesPaysDansLaBDDInitiale)).ToString();
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomMethode);
				return new List<Pays>();
			}
		}


		/// <summary>
		/// Recherche tous les pays
		/// </summary>
		public static List<Pays> RechercherTousLesPays(bool charger_langues)
		{
			// Rows are added as they are read, so an exception mid-read returns the rows gathered
			// before it rather than an empty list.
			List<Pays> list = new List<Pays>();
			try
			{
				// Connexion BDD
				DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

				// Item1 of the DatabaseInfos tuple is the connection to query; Item2 decides at
				// the end whether this method resets it.
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_pays", connexion.Item1))
				{
					using (SQLiteDataReader dr = command.ExecuteReader())
					{
						while (dr.Read())
						{
							// charger_langues is forwarded as the third Pays constructor argument,
							// unlike the other Pays readers, which pass true.
							Pays pays = new Pays(dr, connexion.Item1, charger_langues);
							list.Add(pays);
						}
						dr.Close();
					}
				}

				// Si la connexion précédemment ouverte, elle a été ouverte par cette méthode
				if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherTousLesPays)));
			}
			return list;
		}

		/// <summary>
		/// Returns the border points of one country for a display type, sorted by ordre_point,
		/// reading from the shared current connection.
		/// </summary>
		public static List<FrontierePays> RechercherLesFrontieresDUnPays(int id_pays, byte type_affichage)
		{
			List<FrontierePays> list = new List<FrontierePays>();
			try
			{
				// Connexion BDD 
				var connexion = Connexion_Bdd.getCurrentSQLiteConnection();

				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_pays_frontiere WHERE id_pays=@id_pays AND type_affichage = @type_affichage ORDER BY ordre_point ASC", connexion.Item1))
				{
					command.Prepare();
					command.Parameters.Add(new SQLiteParameter("@id_pays", System.Data.DbType.Int32) { Value = id_pays });
					command.Parameters.Add(new SQLiteParameter("@type_affichage", System.Data.DbType.Byte) { Value = type_affichage });

					using (SQLiteDataReader dr = command.ExecuteReader())
					{
						// Fallback rule: when a non-zero type has no rows, the same query is rerun
						// with type 0; e.g. type 2 with no rows returns the type-0 points, while
						// type 0 with no rows takes the else branch and returns an empty list.
						if (type_affichage != 0 && !dr.HasRows)
						{
							// The second command runs on the same connection while the first
							// reader is still open; its rows come only from dr2, and dr is just
							// closed afterwards.
							using (SQLiteCommand command2 = new SQLiteCommand("SELECT * FROM STA_pays_frontiere WHERE id_pays=@id_pays AND type_affichage = @type_affichage ORDER BY ordre_point ASC", connexion.Item1))
							{
								command2.Prepare();
								command2.Parameters.Add(new SQLiteParameter("@id_pays", System.Data.DbType.Int32) { Value = id_pays });
								// The cast keeps the value a byte, matching the DbType.Byte of the
								// parameter.
								command2.Parameters.Add(new SQLiteParameter("@type_affichage", System.Data.DbType.Byte) { Value = (byte)0 });

								using (SQLiteDataReader dr2 = command2.ExecuteReader())
								{
									while (dr2.Read())
									{
										FrontierePays p = new FrontierePays(dr2);
										list.Add(p);
									}
									dr2.Close();
								}
							}
						}
						else
						{
							while (dr.Read())
							{
								FrontierePays p = new FrontierePays(dr);
								list.Add(p);
							}
						}
						dr.Close();
					}
				}

				// Si la connexion précédemment ouverte, elle a été ouverte par cette méthode
				if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherLesFrontieresDUnPays)));
			}
			return list;
		}


		/// <summary>
		/// Same lookup and type-0 fallback as RechercherLesFrontieresDUnPays, but on a connection
		/// supplied by the caller, which this method neither closes nor resets.
		/// </summary>
		public static List<FrontierePays> RechercherLesFrontieresDUnPaysDansLaBDDInitiale(SQLiteConnection tupleConnexion, int id_pays, byte type_affichage)
		{
			List<FrontierePays> list = new List<FrontierePays>();
			try
			{
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_pays_frontiere WHERE id_pays=@id_pays AND type_affichage = @type_affichage ORDER BY ordre_point ASC", tupleConnexion))
				{
					command.Prepare();
					command.Parameters.Add(new SQLiteParameter("@id_pays", System.Data.DbType.Int32) { Value = id_pays });
					command.Parameters.Add(new SQLiteParameter("@type_affichage", System.Data.DbType.Byte) { Value = type_affichage });

					using (SQLiteDataReader dr = command.ExecuteReader())
					{
						if (type_affichage != 0 && !dr.HasRows)
						{
							using (SQLiteCommand command2 = new SQLiteCommand("SELECT * FROM STA_pays_frontiere WHERE id_pays=@id_pays AND type_affichage = @type_affichage ORDER BY ordre_point ASC", tupleConnexion))
							{
								command2.Prepare();
								command2.Parameters.Add(new SQLiteParameter("@id_pays", System.Data.DbType.Int32) { Value = id_pays });
								command2.Parameters.Add(new SQLiteParameter("@type_affichage", System.Data.DbType.Byte) { Value = (byte)0 });

								using (SQLiteDataReader dr2 = command2.ExecuteReader())
								{
									while (dr2.Read())
									{
										FrontierePays p = new FrontierePays(dr2);
										list.Add(p);
									}
									dr2.Close();
								}
							}
						}
						else
						{
							while (dr.Read())
							{
								FrontierePays p = new FrontierePays(dr);
								list.Add(p);
							}
						}
						dr.Close();
					}
				}
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherLesFrontieresDUnPaysDansLaBDDInitiale)));
			}
			return list;
		}

		/// <summary>
		/// Returns a region's border points, matched on both IdPays and IdRegion from the given
		/// region, sorted by ordre_point, with the same fallback to type 0 when a non-zero type has
		/// no rows.
		/// </summary>
		public static List<FrontiereRegion> RechercherLesFrontieresDUneRegion(RegionDuPays region, byte type_affichage)
		{
			List<FrontiereRegion> list = new List<FrontiereRegion>();
			try
			{
				// Connexion BDD
				DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_region_frontiere WHERE id_pays=@id_pays AND id_region=@id_region AND type_affichage = @type_affichage ORDER BY ordre_point ASC", connexion.Item1))
				{
					command.Prepare();
					command.Parameters.Add(new SQLiteParameter("@id_pays", System.Data.DbType.Int32) { Value = region.IdPays });
					command.Parameters.Add(new SQLiteParameter("@id_region", System.Data.DbType.Int32) { Value = region.IdRegion });
					command.Parameters.Add(new SQLiteParameter("@type_affichage", System.Data.DbType.Byte) { Value = type_affichage });

					using (SQLiteDataReader dr = command.ExecuteReader())
					{
						if (type_affichage != 0 && !dr.HasRows)
						{
							using (SQLiteCommand command2 = new SQLiteCommand("SELECT * FROM STA_region_frontiere WHERE id_pays=@id_pays AND id_region=@id_region AND type_affichage = @type_affichage ORDER BY ordre_point ASC", connexion.Item1))
							{
								command2.Prepare();
								command2.Parameters.Add(new SQLiteParameter("@id_pays", System.Data.DbType.Int32) { Value = region.IdPays });
								command2.Parameters.Add(new SQLiteParameter("@id_region", System.Data.DbType.Int32) { Value = region.IdRegion });
								command2.Parameters.Add(new SQLiteParameter("@type_affichage", System.Data.DbType.Byte) { Value = (byte)0 });

								using (SQLiteDataReader dr2 = command2.ExecuteReader())
								{
									while (dr2.Read())
									{
										FrontiereRegion I = new FrontiereRegion(dr2);
										list.Add(I);
									}
									dr2.Close();
								}
							}
						}
						else
						{
							while (dr.Read())
							{
								FrontiereRegion I = new FrontiereRegion(dr);
								list.Add(I);
							}
						}
						dr.Close();
					}
				}

				// Si la connexion précédemment ouverte, elle a été ouverte par cette méthode
				if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherLesFrontieresDUneRegion)));
			}
			return list;
		}
		
		/// <summary>
		/// Runs one query per id in input order; ids with no row are skipped, so the result can be
		/// shorter than the input, and a repeated id yields repeated entries.
		/// </summary>
		public static List<Pays> RechercherDesPaysParId(List<int> listeIdPays)
		{
			List<Pays> liste = new List<Pays>();
			try
			{
				// Connexion BDD
				DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

				foreach(int id_pays in listeIdPays)
				{
					using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_pays WHERE id = @id", connexion.Item1))
					{
						command.Parameters.Add(new SQLiteParameter("@id", System.Data.DbType.Int32) { Value = id_pays });
						using (SQLiteDataReader dr = command.ExecuteReader())
						{
							// Only the first row per id is read, so each id contributes at most
							// one Pays.
							if (dr.Read())
							{
								Pays p = new Pays(dr, connexion.Item1, true);
								liste.Add(p);
							}
							dr.Close();
						}
					}
				}
				
				// Si la connexion précédemment ouverte, elle a été ouverte par cette méthode
				if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherDesPaysParId)));
			}
			return liste;
		}
		
		
		/// <summary>
		/// Recherche les iles a afficher pour un pays
		/// </summary>
		public static List<AffichageIle> RechercherToutesLesIlesAffichablesPourPays(List<int> pays)
		{
			List<AffichageIle> list_iles = new List<AffichageIle>();			
			try
			{
				// An empty list returns before a connection is taken; continuing would build the
				// invalid SQL "IN ()".
				if (pays.Count == 0) return list_iles;

				// Connexion BDD
				DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

				// On concatene les pays
				String concat_pays = String.Empty;
				// Builds one placeholder per id; for three ids the result is
				// "@id_pays0,@id_pays1,@id_pays2".
				for (int i = 0; i < pays.Count; i++)
				{
					if (i > 0) concat_pays += ",";
					concat_pays += "@id_pays" + i;
				}

				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_pays_ile WHERE id_pays IN (" + concat_pays + ") AND affichage_multipays = 1", connexion.Item1))
				{
					for (int i = 0; i < pays.Count; i++)
					{
						// Parameter names use the same index i as the placeholders, so each
						// placeholder is bound to pays[i].
						command.Parameters.Add(new SQLiteParameter("@id_pays" + i, System.Data.DbType.Int32) { Value = pays[i] });
					}

					using (SQLiteDataReader dr = command.ExecuteReader())
					{
						while (dr.Read())
						{
							AffichageIle ile = new AffichageIle(dr);
							list_iles.Add(ile);
						}
						dr.Close();
					}
				}
				
				// Si la connexion précédemment ouverte, elle a été ouverte par cette méthode
				if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherToutesLesIlesAffichablesPourPays)));
			}
			return list_iles;
		}

		/// <summary>
		/// Single-country form of the previous method with the same affichage_multipays = 1 filter,
		/// using an equality test instead of IN.
		/// </summary>
		public static List<AffichageIle> RechercherToutesLesIlesAffichablesPourUnPays(int idPays)
		{
			List<AffichageIle> list_iles = new List<AffichageIle>();
			try
			{
				// Connexion BDD
				DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_pays_ile WHERE id_pays = @id_pays AND affichage_multipays = 1", connexion.Item1))
				{
					command.Parameters.Add(new SQLiteParameter("@id_pays", System.Data.DbType.Int32) { Value = idPays });
					using (SQLiteDataReader dr = command.ExecuteReader())
					{
						while (dr.Read())
						{
							AffichageIle ile = new AffichageIle(dr);
							list_iles.Add(ile);
						}
						dr.Close();
					}
				}
				
				// Si la connexion précédemment ouverte, elle a été ouverte par cette méthode
				if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherToutesLesIlesAffichablesPourUnPays)));
			}
			return list_iles;
		}

		/// <summary>
		/// Recherche tous les affichages des iles
		/// </summary>
		public static List<AffichageIle> RechercherToutesLesIlesAffichables()
		{
			List<AffichageIle> list_iles = new List<AffichageIle>();
			try
			{
				// Connexion BDD
				DatabaseInfos connexion = Connexion_Bdd.getCurrentSQLiteConnection();

				// Unlike the per-country methods, no affichage_multipays filter is applied, so
				// every island row is returned.
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_pays_ile", connexion.Item1))
				{
					using (SQLiteDataReader dr = command.ExecuteReader())
					{
						while (dr.Read())
						{
							AffichageIle ile = new AffichageIle(dr);
							list_iles.Add(ile);
						}
						dr.Close();
					}
				}
				
				// Si la connexion précédemment ouverte, elle a été ouverte par cette méthode
				if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch(Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherToutesLesIlesAffichables)));
			}
			return list_iles;
		}
		
		
		/// <summary>
		/// Recherche tous les affichages des iles
		/// </summary>
		public static List<AffichageIle> RechercherToutesLesIlesAffichablesDansLaBDDInitiale()
		{
			List<AffichageIle> list_iles = new List<AffichageIle>();
			try
			{
				// Reads the same island table through a provisional "BM_database" connection that
				// this method closes itself.
				SQLiteConnection conn = Connexion_Bdd.Provisoire("BM_database");
				using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM STA_pays_ile", conn))
				{
					using (SQLiteDataReader dr = command.ExecuteReader())
					{
						while (dr.Read())
						{
							AffichageIle ile = new AffichageIle(dr);
							list_iles.Add(ile);
						}
						dr.Close();
					}
				}
				conn.Close();
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(RechercherToutesLesIlesAffichablesDansLaBDDInitiale)));
			}
			return list_iles;
		}

		/// <summary>
		/// Has no try/catch, so errors propagate to the caller, which owns connev and must close
		/// it; every Pays is built with true as the third argument.
		/// </summary>
		public static List<Pays> RechercherTousLesPays(SQLiteConnection connev, bool seulementNationalites, bool loadBorders)
		{
			List<Pays> list = new List<Pays>();

			using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_pays", connev))
			{
				using (SQLiteDataReader dr = command.ExecuteReader())
				{
					while (dr.Read())
					{
						Pays pays = new Pays(dr, connev, true);
						// Borders are loaded for every row before the nationality filter, so
						// countries later discarded still trigger a border query; the query runs
						// on connev while dr is open.
						if (loadBorders) pays.Frontieres = RechercherLesFrontieresDUnPaysDansLaBDDInitiale(connev, pays.Id, 0);
						// With seulementNationalites false every country is kept; with true only
						// those whose EstCeUneNationalite is true are added.
						if (!seulementNationalites || pays.EstCeUneNationalite)
						{
							list.Add(pays);
						}
					}
					dr.Close();
				}
			}

			return list;
		}

		/// <summary>
		/// Inserts a region row and writes the new row id back into region.IdRegion; on error the
		/// failure is only logged and IdRegion is left unchanged.
		/// </summary>
		public static void InsererRegion(RegionDuPays region)
		{
			try
			{
				// Connexion BDD
				var connexion = Connexion_Bdd.getCurrentSQLiteConnection();

				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO STA_pays_region (id_pays, nom, abreviation) VALUES(@idPays, @nom, @abreviation)", connexion.Item1))
				{
					command.Prepare();
					command.Parameters.Add(new SQLiteParameter("@idPays", System.Data.DbType.Int32) { Value = region.IdPays });
					command.Parameters.Add(new SQLiteParameter("@nom", System.Data.DbType.String) { Value = region.Nom });
					command.Parameters.Add(new SQLiteParameter("@abreviation", System.Data.DbType.String) { Value = region.Abreviation });

					command.ExecuteNonQuery();

					// last_insert_rowid is tracked per connection, so it has to run on the same
					// connection right after the INSERT to return this row's id.
					using (SQLiteCommand command2 = new SQLiteCommand("select last_insert_rowid()", connexion.Item1))
					{
						// Récupérer le dernier id inséré
						region.IdRegion = Convert.ToInt32(command2.ExecuteScalar());
					}
				}

				// Si la connexion précédemment ouverte, elle a été ouverte par cette méthode
				if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(InsererRegion)));
			}
		}

		/// <summary>
		/// Inserts one region border point and stores the generated id in frontiere.Id, reading it
		/// back the same way as InsererRegion.
		/// </summary>
		public static void InsererFrontiere(FrontiereRegion frontiere)
		{
			try
			{
				// Connexion BDD
				var connexion = Connexion_Bdd.getCurrentSQLiteConnection();

				// The id column receives NULL so that SQLite supplies the value, which is then
				// read back through last_insert_rowid.
				using (SQLiteCommand command = new SQLiteCommand("INSERT INTO STA_region_frontiere (id, id_pays, id_region, latitude, longitude, index_ligne, ordre_point, type_affichage)  VALUES(NULL,@idPays,@idRegion,@latitude,@longitude,@indexLigne,@ordrePosition,@typeAffichage)", connexion.Item1))
				{
					command.Prepare();
					command.Parameters.Add(new SQLiteParameter("@idPays", System.Data.DbType.Int32) { Value = frontiere.IdPays });
					command.Parameters.Add(new SQLiteParameter("@idRegion", System.Data.DbType.Int32) { Value = frontiere.IdRegion });
					command.Parameters.Add(new SQLiteParameter("@latitude", System.Data.DbType.Double) { Value = frontiere.Latitude });
					command.Parameters.Add(new SQLiteParameter("@longitude", System.Data.DbType.Double) { Value = frontiere.Longitude });
					command.Parameters.Add(new SQLiteParameter("@indexLigne", System.Data.DbType.Int32) { Value = frontiere.IndexLigne});
					// OrdrePoint fills ordre_point, the column the region border query sorts on,
					// so it fixes the order in which points are read back.
					command.Parameters.Add(new SQLiteParameter("@ordrePosition", System.Data.DbType.Int32) { Value = frontiere.OrdrePoint });
					command.Parameters.Add(new SQLiteParameter("@typeAffichage", System.Data.DbType.Byte) { Value = frontiere.TypeAffichage });

					command.ExecuteNonQuery();

					using (SQLiteCommand command2 = new SQLiteCommand("select last_insert_rowid()", connexion.Item1))
					{
						// Récupérer le dernier id inséré
						frontiere.Id = Convert.ToInt32(command2.ExecuteScalar());
					}
				}

				// Si la connexion précédemment ouverte, elle a été ouverte par cette méthode
				if (connexion.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception e)
			{
				LibTRANSVERSE.Helper.Monitoring.Exception(e, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(nameof(InsererFrontiere)));
			}
		}
		
		#endregion

	}
}
