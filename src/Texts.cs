/*
 * Holds a fixed table of user-interface and log texts in two languages and returns the text for
 * the language currently chosen. Each key maps to a list where the position matches a language
 * code: position 0 holds the Polish text and position 1 the English one. Callers set the shared
 * static language field to one of the two constants, then call getValue with a key, which indexes
 * that key's list by the current language byte. Because all state is static, a change of language
 * affects every later lookup in the whole program, but text already copied onto a control stays as
 * it was until it is read again. A missing key gives a fixed placeholder instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AlriNor
{
    /// <summary>
    /// Every member is static and the class keeps no per-instance data, so it is used only through
    /// the type name. Creating an instance would give an object with nothing of its own.
    /// </summary>
    class Texts
    {
        /// <summary>
        /// These constants are positions in each list of the table, not arbitrary tags, so the
        /// order of strings in every entry must follow them: Polish first, English second. Adding a
        /// third language means a new constant with the value 2 and a third string appended to
        /// every entry. An entry that lacks that string would make getValue throw
        /// ArgumentOutOfRangeException when that language is selected.
        /// </summary>
        public const byte
            polish = 0,
            english = 1;
        /// <summary>
        /// Current language, used directly as a list index by getValue; it starts at 0, so texts
        /// are Polish until something assigns english. The field is public and nothing checks the
        /// value written to it. Any value other than 0 or 1 makes getValue throw
        /// ArgumentOutOfRangeException for every key that exists, while unknown keys still return
        /// the placeholder.
        /// </summary>
        public static byte language = 0;

        /// <summary>
        /// Keys are compared with the default ordinal, case-sensitive comparer, so "error" and
        /// "ERROR" are separate entries with different texts ("Error" versus "ERROR: "). The
        /// collection initializer calls Add for each pair, so a repeated key would throw while the
        /// static fields are initialised, and the first use of Texts anywhere would then fail with
        /// TypeInitializationException. Many values carry their own leading or trailing spaces,
        /// colons or a leading ". " because they are pieces meant to be joined with other text. For
        /// example, "downloading", a file name, "from" and a host, in English, give "Downloading x
        /// from y". An ampersand marks the following letter as the keyboard access key when the
        /// text is set on a Windows Forms menu item or button, and "\n" splits a message box text
        /// over lines. The lists are ordinary mutable lists reachable through a public field, so
        /// any code can replace or reorder the strings at run time.
        /// </summary>
        public static Dictionary<string, List<string>> lang = new Dictionary<string, List<string>>
        {
            {"error",new List<string>{ "Błąd","Error" }},
            {"criticalError",new List<string>{ "Błąd krytyczny:\n","Critical error:\n" }},
            {"end",new List<string>{ "Koniec","Finish" }},
            {"stateUnknown",new List<string>{ "Stan nieznany","Unknown state" }},
            {"abort",new List<string>{ "&Przerwij","&Abort" }},
            {"info",new List<string>{ "Informacja","Information" }},
            {"question",new List<string>{ "Pytanie","Question" }},
            {"statusConnecting",new List<string>{ "Trwa łączenie...","Connecting..." }},
            {"operationError",new List<string>{ "Błąd podczas operacji","Error during operation" }},
            {"operationSuccess",new List<string>{ "Operacja zakończona poprawnie","Operation finished correctly" }},
            {"statusDownloading",new List<string>{ "Trwa pobieranie...","Downloading..."}},
            {"statusUploading",new List<string>{ "Trwa zapis...","Uploading..."}},
            {"checkCheckers",new List<string>{ "Wybierz sprawdzarki, do których mają być wysłane dane!","Select checkers to which you want to send data!" }},
            {"fileNotExists",new List<string>{ "Podany plik nie istnieje!","File does not exist!"}},
            {"wrongFile",new List<string>{ "Wybrano błędny plik!","You have selected incorrect file!"}},
            {"uploadingFirmware",new List<string>{ "Zapisuję plik z oprogramowaniem sprawdzarki: ","Sending file with new firmware: "}},
            {"hideButton",new List<string>{ "Sc&howaj","&Hide"}},
            {"writeOpFinished",new List<string>{"KONIEC OPERACJI ZAPISU","WRITE OPERATION FINISHED" }},
            {"loggingTo",new List<string>{"Logowanie do ","Logging to " }},
            {"errorLoggingTo",new List<string>{"BŁĄD LOGOWANIA DO ","LOGGING ERROR " }},
            {"loggedTo",new List<string>{"Zalogowano do ","Logged to " }},
            {"readingFiles",new List<string>{"Odczyt plików z serwera ","Reading files from " }},
            {"downloading",new List<string>{"Pobieram ","Downloading " }},
            {"from",new List<string>{" z "," from " }},
            {"downloaded",new List<string>{"Pobrano","Downloaded"}},
            {"ERROR",new List<string>{"BŁĄD: ","ERROR: " }},
            {"on",new List<string>{"na","on"}},
            {"disconnecting",new List<string>{"Rozłączam ","Disconnecting "}},
            {"chooseCheckersForStats",new List<string>{"Wybierz sprawdzarki, z których mają być odebrane statystyki!","Select checkers from which you want to download statistics!"}},
            {"downloadingStats",new List<string>{"Pobieram statystyki...","Downloading statistics..."}},
            {"endReadingOp",new List<string>{"KONIEC OPERACJI ODCZYTU","READ OPERATION FINISHED"}},
            {"noDataSelected",new List<string>{"Nie wybrano danych do wysyłki!","No data selected!"}},
            {"beginningSendingData",new List<string>{"Zaczynam przesyłać dane...","Beginning to send data..."}},
            {"endWritingOp",new List<string>{ "KONIEC OPERACJI ZAPISU", "WRITE OPERATION FINISHED"}},
            {"writing",new List<string>{ "Zapisuję ","Writing "}},
            {"onChecker",new List<string>{ " na sprawdzarce "," on checker "}},
            {"errorWritingFile",new List<string>{"Błąd zapisu pliku: ","Error writing file: "}},
            {".aborting",new List<string>{ ". Przerywam zapis...",". Aborting..."}},
            {"uploaded",new List<string>{"Zapisano ","Uploaded "}},
            {"changingFolder",new List<string>{"Zmieniam na ","Changing folder "}},
            {"creating",new List<string>{"Tworzę ","Creating "}},
            {"errorCreatingFolder",new List<string>{"Błąd przy tworzeniu katalogu ","Error creating folder "}},
            {"errorUplodingFileTo",new List<string>{"Błąd zapisu pliku na ","Error uploading file on "}},
            {"waitForTheCommToEnd",new List<string>{ "Poczekaj na zakończenie komunikacji...","Wait for the communication to end..."  }},
            {"waitForCurrOps",new List<string>{ "--- Poczekaj na zakończenie bieżących operacji --- ","--- Wait for the current operation to finish --- "}},
            {"wait...",new List<string>{ "Czekaj...","Wait..."}},


            {"infoPanelVisible",new List<string>{ "Panel &informacyjny widoczny","&Info panel visible"}},
            {"downloadStatsButton",new List<string>{ "Pobierz &statystyki","Download &statistics"}},
            {"uploadDataButton",new List<string>{ "Prześlij &dane","Upload &data"}},
            {"checkAllButton",new List<string>{ "&Zaznacz wszystkie","&Check all"}},
            {"uncheckAllButton",new List<string>{ "Odznacz &wszystkie","&Uncheck all"}},

            {"title",new List<string>{ "Program do obsługi sprawdzarek AlriNor","AlriNor Price checker configuration program"}},

            {"programMenu",new List<string>{ "&Program","&Program"}},
            {"aboutMenu",new List<string>{ "&O programie","&About"}},
            {"priceCheckerSettingsMenu",new List<string>{ "&Ustawienia sprawdzarek","Price checkers &settings"}},
            {"firmwareUpdateMenu",new List<string>{ "&Aktualizacja firmware'u","&Firmware update"}},
            {"exitMenu",new List<string>{ "&Koniec","E&xit"}},
            {"optionsMenu",new List<string>{ "&Opcje","&Options"}},
            {"languageMenu",new List<string>{ "&Język","&Language"}},
            {"polishLang",new List<string>{ "&Polski","&Polish"}},
            {"englishLang",new List<string>{ "&Angielski","&English"}},
            {"typeColumn",new List<string>{ "Typ","Type" }},
            {"checkerIPColumn",new List<string>{ "IP sprawdzarki","Checker's IP" }},
            {"statusColumn",new List<string>{ "Status","Status" }},
            {"macAdresColumn",new List<string>{ "macAdres","macAdres" }},
            {"synchroColumn",new List<string>{ "Synchronizacja","Synchronize" }},

            {"openFileFilter",new List<string>{ "Plik z programem (*.bin) | *.bin","Firmware file (*.bin) | *.bin" }},
            {"openFileTitle",new List<string>{ "Wybierz plik z programem","Choose firmware file" }},

            {"priceCheckerFormTitle",new List<string>{ "Dane sprawdzarki","Price Checker" }},
            {"ipAddress",new List<string>{ "Adres IP","IP address"}},
            {"description",new List<string>{ "Opis","Description" }},
            {"addButton",new List<string>{ "&Dodaj","A&dd" }},
            {"cancelButton",new List<string>{ "&Anuluj","C&ancel"}},
            {"thisPCIPMask",new List<string>{ "IP tego komputera/maska podsieci: ","This computer's IP/subnet mask: " }},
            {"wrongValue",new List<string>{ "Podano błędną wartość: ","Wrong value: "}},
            {"wrongAddress",new List<string>{ "Podano błędny adres!","Wrong address!"}},
            {"eClassIP",new List<string>{ "Podano adres IP z klasy E.\nNie można go wpisać!","This IP address belongs to the E class.\nYou can't enter it!"}},
            {"dClassIP",new List<string>{ "Podano adres IP z klasy D.\nNie można go wpisać!","This IP address belongs to the D class.\nYou can't enter it!"}},
            {"outsideIP",new List<string>{ "Podany adres jest spoza lokalnej klasy.\nWpisanie go może skutkować brakiem dostępu do sprawdzarki.\nCzy na pewno chcesz go wpisać?","The address you've entered is not from the local class.\nAccepting it may result in failure during connection with the checker.\nAre you sure you want to use it?"}},

            {"socketError",new List<string>{ "Błąd socketa (null)","Socket error (null)" }},
            {"pasvError",new List<string>{ "Błędna odpowiedź na PASV: ","Bad answer for PASV: " }},
            {"ftpTimeout",new List<string>{ "Timeout oczekiwania na odpowiedź serwera.","Timeout while waiting for server to respond." }},
            {"cannotConnect",new List<string>{ "Nie można połączyć z serwerem w celu transferu pliku: ","Cannot connect to server: " }},
            {"winsockError",new List<string>{ "Błąd Winsock: ","Winsock error: "}},
            {"incorrectPass",new List<string>{ "Błędne hasło dla użytkownika ","Incorrect password for "}},
            {"incorrectUser",new List<string>{ "Błędna nazwa użytkownika: ","Incorrect user name: "}},
            {"file",new List<string>{ "Plik ","File "}},
            {"existsNoAccess",new List<string>{ " istnieje, ale nie ma do niego dostępu!", " exists, but access is denied!"}},

            {"ftpSettingsDialogTitle",new List<string>{ "Ustawienia FTP","FTP Settings" }},
            {"loginTxt",new List<string>{ "Login","Login" }},
            {"passTxt",new List<string>{ "Hasło","Password" }},
            {"showPass",new List<string>{ "&Pokaż hasło","&Show password" }},
            {"okButton",new List<string>{ "&OK","&OK"}},
            {"enterLogin",new List<string>{ "Nie wpisano loginu!","Enter login!"}},
            {"enterPass",new List<string>{ "Nie wpisano hasła!","Enter password!"}},

            {"netSettingDialogTitle",new List<string>{ "Ustawienia sieciowe","Net settings"}},
            {"checkerIP",new List<string>{ "IP sprawdzarki","Checker IP"}},
            {"gatewayIP",new List<string>{ "IP bramki","Gateway IP"}},
            {"serverIP",new List<string>{ "IP serwera sprawdzarek","Server IP"}},
            {"subnetMask",new List<string>{ "Maska posieci","Subnet mask"}},
            {"thisPCSettingsButton",new List<string>{ "&Pobierz ustawienia tego komputera","&Get this computer's settings"}},
            {"saveButton",new List<string>{ "&Zapisz","&Save" }},
            {"cannotGetGateWay",new List<string>{ "Nie można pobrać adresu bramy!\nWpisz go ręcznie.","Cannot read gateway address!\nEnter it manually."}},
            {"cannotGetAddress",new List<string>{ "Nie można pobrać adresu lokalnego!\nWpisz go ręcznie.","Cannot read local address!\nEnter it manually."}},
            {"cannotGetMask",new List<string>{ "Nie można pobrać maski podsieci!\nWpisz go ręcznie.","Cannot read subnet mask!\nEnter it manually."}},

            {"aboutDialogTitle",new List<string>{ "O programie","About" }},
            {"toolTipTxt",new List<string>{ "Sprawdzarka AlriNor","Alrinor Price Checker"}},
            {"version",new List<string>{ "Wersja ","Version " }},
            {"mailtoLink",new List<string>{ "Program do obsługi sprawdzarek AlriNor<help@checkers.example>?subject=Program do sprawdzarek AlriNor wersja ","AlriNor Price Checker connection prorgam<help@checkers.example>?subject=AlriNor Price Checker version "}},

            {"checkerSettingsDialogTitle",new List<string>{ "Ustawienia sprawdzarek","Checkers' settings" }},
            {"addCheckerButton",new List<string>{ "&Dodaj sprawdzarkę","A&dd checker" }},
            {"removeCheckerButton",new List<string>{ "&Usuń sprawdzarkę","&Remove checker" }},
            {"loggingSettingsButton",new List<string>{ "Ustawienia &logowania","&Logging settings" }},
            {"netSettingsButton",new List<string>{ "U&stawienia sieciowe","&Net settings" }},      
            {"detectCheckersButton",new List<string>{ "&Wykryj sprawdzarki","&Detect checkers" }},
            {"descriptionColumn",new List<string>{ "Opis","Description" }},
            {"statsDataColumn",new List<string>{ "Dane statystyczne","Statistics data" }},
            {"macAddressColumn",new List<string>{ "MacAdres","MacAdres"}},
            {"manyCheckersError",new List<string>{ "Kilka sprawdzarek ma ten sam adres IP. Komunikacja przez FTP może nie działać prawidłowo.\nCzy chcesz wpisać te dane?","More than one checker have the same IP address. FTP communication may not work properly.\nDo you want to continue?"}},
            {"connectionError",new List<string>{ "Pojawił się błąd połączenia","Connection error"}},
            {"noFreePortError",new List<string>{ "Nie udało się znaleźć wolnego portu!!!","Couldn't find free port!!!" }},
            {"noPCFoundError",new List<string>{ "Nie znaleziono sprawdzarek AlriNor!","No TELNELIX AlriNor Price Checker found!"}},
            {"pcNotDiscoveredError",new List<string>{ "Sprawdzarka nie została wykryta!\nNie można wysłać danych, ponieważ nie jest znany adres MAC.","This price checker has not been detected!\nCannot send data because the MACAddress in unknown."}},
            {"pcNotAnsweredError",new List<string>{ "Sprawdzarka nie odpowiedziała!","The price checker does not respond!"}},
            {"found",new List<string>{ "Znaleziono ","Found "}},
            {"withThisIP",new List<string>{ " z tym IP!"," with this IP!"}},
            {"foundWithThisIP",new List<string>{ "Na pewno usunąć sprawdzarkę o IP","Are you sure you want to remove the checker"}},

            {"sendDialogTitle",new List<string>{ "Wysłanie danych","Data sending"}},
            {"folder1",new List<string>{ "A&DS – katalog zawierający reklamy: pliki *.wav, *.bmp, *.xml","A&DS – folder containing ad files: *.wav, *.bmp, *.xml" }},
            {"folder2",new List<string>{ "ADS_WA&V – katalog zawierający reklamy do towarów: pliki *.wav, *.bmp","ADS_WA&V – folder containing articles ads: *.wav, *.bmp" }},
            {"folder3",new List<string>{ "&CONFIG – katalog zawierający konfigurację *.xml", "&CONFIG – configuration folder *.xml" }},
            {"folder4",new List<string>{ "&SKINS – katalog zawierający definicje grafik sprawdzarki *.wav, *.bmp, *.xml", "&SKINS – folder containing graphics definition *.wav, *.bmp, *.xml" }},
            {"folder5",new List<string>{ "&BASE_OFFLINE - katalog z towarami", "&BASE_OFFLINE - articles folder" }},
            {"sendButton",new List<string>{ "&Wyślij","&Send" }},
        };

        /// <summary>
        /// Returns the text for key kod in the language chosen by the static language field. It
        /// checks for the key first, so an unknown or misspelt key gives the string "?????" on
        /// screen instead of a KeyNotFoundException. Worked example: with language set to english
        /// (1), getValue("sendButton") finds the list { "&amp;Wyślij", "&amp;Send" } and returns
        /// element 1, "&amp;Send". With language left at 0 it returns "&amp;Wyślij", and
        /// getValue("Send") returns "?????" because keys are case-sensitive and that key is absent.
        /// A null kod is not caught: Dictionary.ContainsKey throws ArgumentNullException for a null
        /// key.
        /// </summary>
        public static string getValue(string kod)
        {
            // The key is looked up twice, once by ContainsKey and once by the indexer, and the
            // byte language is used as the list index. So the result depends on both the key being
            // present and the list for that key having an element at that position. A list shorter
            // than language + 1 throws rather than falling back to the placeholder.
            if (lang.ContainsKey(kod)) return lang[kod][language];
            else return "?????";
        }
    }
}
