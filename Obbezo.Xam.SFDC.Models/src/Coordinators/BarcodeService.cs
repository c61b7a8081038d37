using FormsToolkit;
using Obbezo.Xam.SFDC.Models.Classes.GS1Parser;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obbezo.Xam.SFDC.Models.Coordinators
{
    public class BarcodeService : IBarcodeService
    {
        IAsyncLocalRepository LocalRepo;
        public BarcodeService(IAsyncLocalRepository repo)
        {
            this.LocalRepo = repo;
        }

        /// <summary>
        /// Matches case-insensitively on the trimmed value. Returns null when nothing matches or
        /// the user's choice is not one of the offered entries.
        /// </summary>
        private async Task<Barcode> ResolveBarcode(string barcodeValue)
        {
            string barcodeTrimmed = barcodeValue.Trim().ToLower();
            var existingBarcodes = await LocalRepo.QueryList<Barcode>(c => c.Value.ToLower() == barcodeTrimmed);
            if (existingBarcodes.Count == 1)
            {
                return existingBarcodes.First();
            }
            else if (existingBarcodes.Count > 1) // Duplicate barcodes exist in local database
            {
                Dictionary<string, Barcode> Items = new Dictionary<string, Barcode>();
                foreach (Barcode barcode in existingBarcodes)
                {
                    string key = barcode.DisplayName + " - " + barcode.Type.ToString();
                    // Duplicates sharing DisplayName and Type collapse into one entry, so the last
                    // one in query order is kept.
                    if (Items.ContainsKey(key)) { Items[key] = barcode; }
                    else { Items.Add(key, barcode); }
                }
                TaskCompletionSource<Barcode> tcs = new TaskCompletionSource<Barcode>();
                if (Items.Count == 1) { tcs.TrySetResult(Items.Values.First()); } // Duplicates exist but both have the same: DisplayName and BarcodeType so act like there is only one. 
                else // Duplicates Exist show the user a list to choose which one they meant. 
                {
                    // The task completes only from OnCompleted, so the await below waits until
                    // that callback runs.
                    MessagingService.Current.SendMessage("DisplayBlockingQuestion", new MessagingServiceChoice()
                    {
                        Title = "Duplicate Barcode Recognised",
                        Cancel = "Cancel",
                        Items = Items.Keys.ToArray(),
                        OnCompleted = (string result) =>
                        {
                            // Any result that is not one of the offered keys resolves to null.
                            if (Items.ContainsKey(result))
                            {
                                tcs.TrySetResult(Items[result]);
                            }
                            else tcs.TrySetResult(null);
                        }
                    });
                }
                // Wait for the user to select from the options we gave them. 
                return await tcs.Task;
            }
            return null;
        }

        /// <summary>
        /// Never returns null. An unmatched or unparseable value comes back as an Unknown barcode
        /// carrying the input as both Value and DisplayName.
        /// </summary>
        public async Task<Barcode> Resolve(string barcodeValue, List<BarcodeType> expectedTypes = null)
        {
            Barcode barcode = await ResolveBarcode(barcodeValue);
            if (barcode == null)
            {
                try // See if the barcode is a complex barcode. 
                {
                    // Leading group separators are stripped before parsing, and the returned
                    // Unknown barcodes hold this stripped value.
                    barcodeValue = barcodeValue.TrimStart(GS1.GroupSeparators);
                    var ComplexBarcode = GS1.Parse(barcodeValue, true);
                    if (ComplexBarcode.Keys.Any(a => a.AI == "01"))
                    {
                        // Resolves by the AI 01 value alone, so duplicates here can prompt the
                        // user too.
                        barcode = await ResolveBarcode(ComplexBarcode.Where(w => w.Key.AI == "01").First().Value);

                        if (barcode == null)
                        {
                            // Barcode that was extracted from the complex barcode not known locally. 
                            return new Barcode()
                            {
                                Value = barcodeValue,
                                DisplayName = ComplexBarcode.Where(w => w.Key.AI == "01").First().Value,
                                Type = BarcodeType.Unknown
                            };
                        }
                        else
                        {
                            // Barcode that was extracted is known localy. 
                            barcode.ComplexBarcode = ComplexBarcode;
                            // Overwrites the Type on the instance returned from the repository
                            // query.
                            barcode.Type = BarcodeType.Complex;
                            return barcode;
                        }
                    }
                }
                catch { } // If not complex barcode what we expected then continue
                return new Barcode()
                {
                    Value = barcodeValue,
                    DisplayName = barcodeValue,
                    Type = BarcodeType.Unknown
                };
            }
            else return barcode;
        }
    }
}
