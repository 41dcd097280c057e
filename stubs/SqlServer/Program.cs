// Stand-in for SQL Server, which can't be had here. It listens on 127.0.0.1 at the port that the
// program's connection setting names and speaks the part of TDS 7.4 that System.Data.SqlClient
// uses for this program: PRELOGIN without encryption, LOGIN7 (every login is accepted), SQL
// batches, and RPC requests (sp_executesql and stored procedures by name) with int, nvarchar and
// null values. The data lives in SQLite: at start the schema file's tables are created there and
// its procedures are kept, to run their bodies with each call's parameters.
// Use: SqlServer <schema.sql> <App.config> <database file>
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    static class Program
    {
        static SqliteConnection datos;

        static readonly Dictionary<string, string> procedimientos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // SQL_Latin1_General_CP1_CI_AS, for the session and for every nvarchar column.
        static readonly byte[] intercalacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        static void Main(string[] args)
        {
            datos = new SqliteConnection("Data Source=" + args[2]);
            datos.Open();
            string esquema = Regex.Replace(File.ReadAllText(args[0]), "--[^\n]*", "");
            foreach (var lote in Regex.Split(esquema, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Where(l => l.Trim().Length > 0))
            {
                var procedimiento = Regex.Match(lote, @"^\s*CREATE\s+PROC(?:EDURE)?\s+(\w+)\b.*?\bAS\b(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (procedimiento.Success)
                {
                    procedimientos[procedimiento.Groups[1].Value] = procedimiento.Groups[2].Value;
                }
                else
                {
                    using (var comando = datos.CreateCommand())
                    {
                        comando.CommandText = Traducir(lote);
                        comando.ExecuteNonQuery();
                    }
                }
            }

            string cadena = XDocument.Load(args[1]).Descendants("connectionStrings").Elements("add").First().Attribute("connectionString").Value;
            string origen = new DbConnectionStringBuilder { ConnectionString = cadena }["Data Source"].ToString();
            int puerto = origen.Contains(',') ? int.Parse(origen.Split(',')[1]) : 1433;
            var escucha = new TcpListener(IPAddress.Loopback, puerto);
            escucha.Start();
            Console.WriteLine("Escuchando en 127.0.0.1:" + puerto);
            while (true)
            {
                var cliente = escucha.AcceptTcpClient();
                new Thread(() => Atender(cliente)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Bridges the T-SQL that the schema and the program use: identity columns, + joining a
        /// string literal, and @parameters matched without regard to case.
        /// </summary>
        static string Traducir(string sql)
        {
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bCREATE\s+TABLE\b", "CREATE TABLE IF NOT EXISTS", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\s*\+\s*(?=')|(?<=')\s*\+\s*", " || ");
            return Regex.Replace(sql, @"@\w+", m => m.Value.ToLowerInvariant());
        }

        static void Atender(TcpClient cliente)
        {
            using (cliente)
            using (var red = cliente.GetStream())
            {
                try
                {
                    while (true)
                    {
                        var mensaje = Leer(red, out byte tipo);
                        var respuesta = new MemoryStream();
                        var w = new BinaryWriter(respuesta);
                        switch (tipo)
                        {
                            case 0x12: PreLogin(w); break;
                            case 0x10: Login(mensaje, w); break;
                            case 0x01:
                                int cabeceras = BitConverter.ToInt32(mensaje, 0);
                                Responder(w, Encoding.Unicode.GetString(mensaje, cabeceras, mensaje.Length - cabeceras), new List<(string, object)>(), false);
                                break;
                            case 0x03: Rpc(mensaje, w); break;
                            case 0x06: Done(w, 0xFD, 0x20, 0, 0); break;
                            default: return;
                        }
                        Enviar(red, respuesta.ToArray());
                    }
                }
                catch (IOException)
                {
                    // The client closed the connection.
                }
            }
        }

        /// <summary>
        /// Reads one message, joining its packets up to the one marked last.
        /// </summary>
        static byte[] Leer(Stream red, out byte tipo)
        {
            var mensaje = new MemoryStream();
            var cabecera = new byte[8];
            do
            {
                red.ReadExactly(cabecera);
                var cuerpo = new byte[((cabecera[2] << 8) | cabecera[3]) - 8];
                red.ReadExactly(cuerpo);
                mensaje.Write(cuerpo);
            }
            while ((cabecera[1] & 1) == 0);
            tipo = cabecera[0];
            return mensaje.ToArray();
        }

        static void Enviar(Stream red, byte[] respuesta)
        {
            const int tamaño = 4096 - 8;
            byte paquete = 1;
            for (int desde = 0; desde == 0 || desde < respuesta.Length; desde += tamaño)
            {
                int largo = Math.Min(tamaño, respuesta.Length - desde);
                bool ultimo = desde + largo >= respuesta.Length;
                red.Write(new byte[] { 0x04, (byte)(ultimo ? 1 : 0), (byte)((largo + 8) >> 8), (byte)(largo + 8), 0, 0, paquete++, 0 });
                red.Write(respuesta, desde, largo);
            }
        }

        static void PreLogin(BinaryWriter w)
        {
            // VERSION, ENCRYPTION not supported (so not even the login is encrypted), INSTOPT, MARS.
            byte[] opciones = { 0, 1, 2, 4 };
            byte[][] valores = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            int desplazamiento = opciones.Length * 5 + 1;
            for (int i = 0; i < opciones.Length; i++)
            {
                w.Write(new byte[] { opciones[i], (byte)(desplazamiento >> 8), (byte)desplazamiento, 0, (byte)valores[i].Length });
                desplazamiento += valores[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (var valor in valores)
            {
                w.Write(valor);
            }
        }

        static void Login(byte[] mensaje, BinaryWriter w)
        {
            string baseDatos = Encoding.Unicode.GetString(mensaje, BitConverter.ToUInt16(mensaje, 68), BitConverter.ToUInt16(mensaje, 70) * 2);
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + baseDatos.Length * 2));
            w.Write((byte)1);
            BVarChar(w, baseDatos);
            w.Write((byte)0);
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + intercalacion.Length));
            w.Write((byte)7);
            w.Write((byte)intercalacion.Length);
            w.Write(intercalacion);
            w.Write((byte)0);
            const string servidor = "SqlServer";
            w.Write((byte)0xAD);
            w.Write((ushort)(10 + servidor.Length * 2));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0, 0, 4 });
            BVarChar(w, servidor);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            Done(w, 0xFD, 0, 0, 0);
        }

        static void Rpc(byte[] mensaje, BinaryWriter w)
        {
            var r = new BinaryReader(new MemoryStream(mensaje));
            r.BaseStream.Position = r.ReadInt32();
            ushort largo = r.ReadUInt16();
            // Procedure 10 is sp_executesql.
            string nombre = largo == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "") : Encoding.Unicode.GetString(r.ReadBytes(largo * 2));
            r.ReadUInt16();
            var parametros = new List<(string, object)>();
            try
            {
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    string parametro = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                    r.ReadByte();
                    parametros.Add((parametro, LeerValor(r)));
                }
            }
            catch (NotSupportedException e)
            {
                Error(w, e.Message, 0xFE);
                return;
            }

            nombre = nombre.Split('.').Last().Trim('[', ']');
            if (nombre.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                // The statement, then the parameters' declarations, then their values.
                Responder(w, (string)parametros[0].Item2, parametros.Skip(2), true);
            }
            else if (procedimientos.TryGetValue(nombre, out string cuerpo))
            {
                Responder(w, cuerpo, parametros, true);
            }
            else
            {
                Error(w, "Could not find stored procedure '" + nombre + "'.", 0xFE);
            }
        }

        static object LeerValor(BinaryReader r)
        {
            byte tipo = r.ReadByte();
            if (tipo == 0x26)
            {
                // INTN: its largest length, then the value's length, 0 for null.
                r.ReadByte();
                switch (r.ReadByte())
                {
                    case 0: return DBNull.Value;
                    case 1: return r.ReadByte();
                    case 2: return r.ReadInt16();
                    case 4: return r.ReadInt32();
                    default: return r.ReadInt64();
                }
            }
            if (tipo != 0xE7)
            {
                throw new NotSupportedException("The SQL Server stand-in takes int and nvarchar parameters only, not TDS type 0x" + tipo.ToString("X2") + ".");
            }
            ushort maximo = r.ReadUInt16();
            r.ReadBytes(intercalacion.Length);
            if (maximo != 0xFFFF)
            {
                ushort bytes = r.ReadUInt16();
                return bytes == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(r.ReadBytes(bytes));
            }
            // nvarchar(max) comes in chunks, after its total length (all ones for null).
            if (r.ReadUInt64() == ulong.MaxValue)
            {
                return DBNull.Value;
            }
            var texto = new MemoryStream();
            for (int trozo; (trozo = r.ReadInt32()) != 0;)
            {
                texto.Write(r.ReadBytes(trozo));
            }
            return Encoding.Unicode.GetString(texto.ToArray());
        }

        /// <summary>
        /// Runs the T-SQL on SQLite and writes each result's columns and rows, then the count of
        /// rows changed; a failure goes back as an error, which SqlClient throws as SqlException.
        /// </summary>
        static void Responder(BinaryWriter w, string sql, IEnumerable<(string Nombre, object Valor)> parametros, bool rpc)
        {
            byte final = rpc ? (byte)0xFE : (byte)0xFD;
            try
            {
                // All queries from all connections run one at a time under this lock on the single
                // SQLite connection, unlike SQL Server, which serves sessions concurrently.
                lock (datos)
                using (var comando = datos.CreateCommand())
                {
                    comando.CommandText = Traducir(sql);
                    foreach (var parametro in parametros)
                    {
                        comando.Parameters.AddWithValue(parametro.Nombre.ToLowerInvariant(), parametro.Valor);
                    }
                    using (var lector = comando.ExecuteReader())
                    {
                        do
                        {
                            if (lector.FieldCount > 0)
                            {
                                Done(w, rpc ? (byte)0xFF : (byte)0xFD, 0x11, 0xC1, Filas(lector, w));
                            }
                        }
                        while (lector.NextResult());
                        Done(w, final, lector.RecordsAffected < 0 ? 0 : 0x10, 0, Math.Max(lector.RecordsAffected, 0));
                    }
                }
            }
            catch (Exception e)
            {
                Error(w, e.Message, final);
            }
        }

        static long Filas(SqliteDataReader lector, BinaryWriter w)
        {
            // Integer columns go as int (bigint where so declared); all others as nvarchar.
            var enteros = new byte[lector.FieldCount];
            w.Write((byte)0x81);
            w.Write((ushort)enteros.Length);
            for (int i = 0; i < enteros.Length; i++)
            {
                string tipo = lector.GetDataTypeName(i).ToUpperInvariant();
                // Only integer columns keep a numeric type here; every other column, whatever it
                // is declared as, goes out as nvarchar(4000), so clients get strings where SQL
                // Server would send dates, decimals or floats.
                enteros[i] = tipo == "INT" || tipo == "INTEGER" ? (byte)4 : tipo == "BIGINT" ? (byte)8 : (byte)0;
                w.Write(0);
                w.Write((ushort)1);
                if (enteros[i] > 0)
                {
                    w.Write(new byte[] { 0x26, enteros[i] });
                }
                else
                {
                    w.Write((byte)0xE7);
                    w.Write((ushort)8000);
                    w.Write(intercalacion);
                }
                BVarChar(w, lector.GetName(i));
            }

            long filas = 0;
            for (; lector.Read(); filas++)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < enteros.Length; i++)
                {
                    if (lector.IsDBNull(i))
                    {
                        w.Write(enteros[i] > 0 ? new byte[] { 0 } : new byte[] { 0xFF, 0xFF });
                    }
                    else if (enteros[i] == 4)
                    {
                        w.Write((byte)4);
                        w.Write((int)lector.GetInt64(i));
                    }
                    else if (enteros[i] == 8)
                    {
                        w.Write((byte)8);
                        w.Write(lector.GetInt64(i));
                    }
                    else
                    {
                        var bytes = Encoding.Unicode.GetBytes(Convert.ToString(lector.GetValue(i), CultureInfo.InvariantCulture));
                        w.Write((ushort)bytes.Length);
                        w.Write(bytes);
                    }
                }
            }
            return filas;
        }

        /// <summary>
        /// Writes the error, then the DONE token that ends the request with its error flag.
        /// </summary>
        static void Error(BinaryWriter w, string mensaje, byte final)
        {
            const string servidor = "SqlServer";
            w.Write((byte)0xAA);
            w.Write((ushort)(14 + (mensaje.Length + servidor.Length) * 2));
            // Every error carries number 50000, severity 16 and state 1, unlike SQL Server, which
            // reports the real error (for example 515 for a NULL in a NOT NULL column), so
            // SqlException.Number is always 50000 here.
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)mensaje.Length);
            w.Write(Encoding.Unicode.GetBytes(mensaje));
            BVarChar(w, servidor);
            BVarChar(w, "");
            w.Write(1);
            Done(w, final, 0x02, 0, 0);
        }

        static void Done(BinaryWriter w, byte token, int estado, int comando, long filas)
        {
            w.Write(token);
            w.Write((ushort)estado);
            w.Write((ushort)comando);
            w.Write(filas);
        }

        static void BVarChar(BinaryWriter w, string texto)
        {
            w.Write((byte)texto.Length);
            w.Write(Encoding.Unicode.GetBytes(texto));
        }
    }
}
