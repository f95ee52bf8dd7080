#!/usr/bin/env bash
# Makes R for the Android head from Resources/ with Debian's aapt2 and framework-res.apk, as
# Xamarin.Android does: resource file names go to aapt2 in lower case, and the C# class
# AIORecorder.Droid.Resource keeps the names the files have. Xml ids stay in Resource.Designer.cs.
# Usage: make-r.sh RESOURCES_DIR OUT_DIR OUT_CS
set -euo pipefail
res=$1; out=$2; cs=$3
framework=/usr/share/android-framework-res/framework-res.apk
command -v aapt2 >/dev/null || { echo "make-r.sh: aapt2 is missing (apt-get install -y aapt android-framework-res)" >&2; exit 1; }
rm -rf "$out"; mkdir -p "$out/res" "$out/java"
names="$out/names.txt"; : > "$names"
for dir in "$res"/*/; do
  kind=$(basename "$dir"); mkdir -p "$out/res/$kind"
  for f in "$dir"*; do
    base=$(basename "$f"); lower=$(echo "$base" | tr 'A-Z' 'a-z')
    cp "$f" "$out/res/$kind/$lower"
    echo "${lower%.*} ${base%.*}" >> "$names"
  done
done
echo '<manifest xmlns:android="http://schemas.android.com/apk/res/android" package="in.mirenor.aior"/>' > "$out/AndroidManifest.xml"
aapt2 compile --dir "$out/res" -o "$out/compiled.zip"
aapt2 link -I "$framework" --manifest "$out/AndroidManifest.xml" --java "$out/java" -o "$out/res.apk" "$out/compiled.zip"
awk -v names="$names" '
  BEGIN { while ((getline line < names) > 0) { split(line, p, " "); orig[p[1]] = p[2] }
          map["drawable"]="Drawable"; map["id"]="Id"; map["layout"]="Layout"; map["mipmap"]="Mipmap"; map["style"]="Style"; map["string"]="String"; map["color"]="Color"; map["dimen"]="Dimension"; map["attr"]="Attribute"
          print "// Made at build time by make-r.sh from Resources/ (aapt2); do not edit."
          print "namespace AIORecorder.Droid {"; print "\tpublic partial class Resource {" }
  /public static final class/ { kind = $5; keep = (kind in map); if (keep) print "\t\tpublic partial class " map[kind] " {"; next }
  /public static final int / && keep { split($5, kv, "="); name = kv[1]; val = kv[2]; sub(";", "", val)
          if (name in orig && (kind == "drawable" || kind == "layout" || kind == "mipmap")) name = orig[name]
          print "\t\t\tpublic const int " name " = " val ";"; next }
  /^  }/ && keep { print "\t\t}"; keep = 0; next }
  END { print "\t}"; print "}" }' "$out/java/in/mirenor/aior/R.java" > "$cs"
